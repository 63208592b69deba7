/*
 * Immutable pair of a person id and a creator id; default struct equality compares both fields.
 */
namespace AMSApp.Helpers
{
    public struct PersonIdCreatorIdKey
    {
        public int PersonId { get; }

        public int CreatorId { get; }

        public PersonIdCreatorIdKey(int personId, int creatorId)
        {
            PersonId = personId;
            CreatorId = creatorId;
        }
    }
}
