/*
 * Describes the app configuration, which holds only infrastructure settings; each new
 * Configuration starts with a default Infrastructure instance.
 */
using FenlaNor.AMS.Metadata;
using System.Security.Cryptography;

namespace AMSApp.Helpers
{
    public interface IConfiguration
    {
        IInfrastructure Infrastructure { get; set; }
    }

    public class Configuration : IConfiguration
    {
        public IInfrastructure Infrastructure {get;set;}

        public Configuration()
        {
            Infrastructure = new Infrastructure();
        }
    }
}
