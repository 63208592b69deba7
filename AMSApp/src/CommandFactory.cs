/*
 * Builds command objects for view models: typed actions get the app's CustomCommand, while
 * parameterless or object-taking actions, with or without a can-execute predicate, are wrapped in
 * the Xamarin.Forms Command.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using DalneTor.Drawing.Generic;
using DalneTor.Drawing;
using FenlaNor.AMS.Xamarin.Core;
using AMSApp.Helpers;
using FenlaNor.AMS.AMSData;

namespace AMSApp
{
    public class CommandFactory : ICommandFactory
    {
        /// <summary>
        /// Only this generic overload returns the app's own command type instead of the Forms
        /// Command.
        /// </summary>
        public ICommand<T> Create<T>(Action<T> execute)
        {
            return new CustomCommand<T>(execute);
        }

        public ICommand Create(Action execute)
        {
            return new Command(execute);
        }

        public ICommand Create(Action<object> execute)
        {
            return new Command(execute);
        }

        public ICommand Create(Action<object> execute, Func<object, bool> canExecute)
        {
            return new Command(execute, canExecute);
        }
    }
}
