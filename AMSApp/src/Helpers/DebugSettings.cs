/*
 * A single shared instance holds twenty-three toggle items and shows them as one settings page,
 * and it also opens a plain-text debug page for a view. The settings view model is built lazily on
 * first read and then reused. Every read rebinds its OK handler and pushes in the current
 * container and navigation manager. OpenSettingsCommand stores the INavigationManager passed as
 * its parameter and then pushes the settings page. OpenDebugCommand renders a view with
 * DebugLog.RecursiveLog and pushes the text in an editor page, which pops itself on OK. The
 * settings page stays closed unless both DALContainer and NavigationManager are set.
 */
using Xamarin.Forms;
using System.Windows.Input;
using AMSApp.ViewModels;
using FenlaNor.AMS.Xamarin.Core;
using System.Collections.Generic;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Layouts;

namespace AMSApp.Helpers
{
    public class DebugSettings
    {
		/// <summary>
		/// Created during type initialization, so every caller of Instance shares the same items
		/// and the same cached view model.
		/// </summary>
		private static readonly DebugSettings _instance = new DebugSettings();

		public static DebugSettings Instance => _instance;

		/// <summary>
		/// The second constructor argument is false for every item except d11.
		/// </summary>
		public DebugSettingsItem d1 { get; private set;  } = new DebugSettingsItem("d1", false);
		public DebugSettingsItem d2 { get; private set;  } = new DebugSettingsItem("d2", false);
		public DebugSettingsItem d3 { get; private set;  } = new DebugSettingsItem("d3", false);
		public DebugSettingsItem d4 { get; private set;  } = new DebugSettingsItem("d4", false);
		public DebugSettingsItem d5 { get; private set;  } = new DebugSettingsItem("d5", false);
		public DebugSettingsItem d6 { get; private set;  } = new DebugSettingsItem("d6", false);
		public DebugSettingsItem d7 { get; private set;  } = new DebugSettingsItem("d7", false);
		public DebugSettingsItem d8 { get; private set;  } = new DebugSettingsItem("d8", false);
		public DebugSettingsItem d9 { get; private set;  } = new DebugSettingsItem("d9", false);
		public DebugSettingsItem d10 { get; private set; } = new DebugSettingsItem("d10", false);
		public DebugSettingsItem d11 { get; private set; } = new DebugSettingsItem("d11", true);
		public DebugSettingsItem d12 { get; private set; } = new DebugSettingsItem("d12", false);
		public DebugSettingsItem d13 { get; private set; } = new DebugSettingsItem("d13", false);
		public DebugSettingsItem d14 { get; private set; } = new DebugSettingsItem("d14", false);
		public DebugSettingsItem d15 { get; private set; } = new DebugSettingsItem("d15", false);
		public DebugSettingsItem d16 { get; private set; } = new DebugSettingsItem("d16", false);
		public DebugSettingsItem d17 { get; private set; } = new DebugSettingsItem("d17", false);
		public DebugSettingsItem d18 { get; private set; } = new DebugSettingsItem("d18", false);
		public DebugSettingsItem d19 { get; private set; } = new DebugSettingsItem("d19", false);
		public DebugSettingsItem d20 { get; private set; } = new DebugSettingsItem("d20", false);
		public DebugSettingsItem d21 { get; private set; } = new DebugSettingsItem("d21", false);
		public DebugSettingsItem d22 { get; private set; } = new DebugSettingsItem("d22", false);
		public DebugSettingsItem d23 { get; private set; } = new DebugSettingsItem("d23", false);

		/// <summary>
		/// Resolved when the singleton is constructed; both command getters depend on it.
		/// </summary>
		private ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();

		private DataSettingsViewModel _dataSettingsViewModel;

		/// <summary>
		/// Resolved once at construction; if it is null, the settings page can never open until a
		/// container is assigned.
		/// </summary>
		public DbAccessLayerContainer DALContainer { get; set; } = Resolver.Resolve<DbAccessLayerContainer>();

		public INavigationManager NavigationManager { get; set; }

		public DataSettingsViewModel DataSettingsViewModel
		{
			get
			{
                // Returns null rather than a half-configured model, so callers must handle null.
                if(DALContainer == null || NavigationManager == null)
				{
					return null;
				}

				// Built only once, so the grouping keeps the item instances that existed at that
				// moment.
				if (_dataSettingsViewModel == null)
				{
					_dataSettingsViewModel = new DataSettingsViewModel(
						DALContainer,
                        new List<Grouping<string, ISettingItem>>()
						{
							new Grouping<string, ISettingItem>
                            (
                                "Debug settings 1",
                                new System.Collections.ObjectModel.ObservableCollection<ISettingItem>
                                {
                                    d1,d2,d3,d4,d5,d6,d7,d8,d9,d10,d11,d12,d13,d14,d15,d16,d17,d18,d19,d20,d21,d22,d23
								}
                            ),
						}, "Debugging"
					);
				}

				// Removing before adding keeps exactly one subscription, however many times this
				// getter is read.
				_dataSettingsViewModel.OnOK -= OnOK_Handler;
				_dataSettingsViewModel.OnOK += OnOK_Handler;

                // Reassigned on each read so the cached model follows the latest values of these
                // properties.
                _dataSettingsViewModel.DALContainer = DALContainer;
				_dataSettingsViewModel.NavigationManager = NavigationManager;

				return _dataSettingsViewModel;
			}
		}
		
		/// <summary>
		/// async void, so an exception thrown by PushAsync cannot be caught by the caller.
		/// </summary>
		public async void OpenSettings()
		{
			if(NavigationManager == null)
			{
				return;
			}

			if(DALContainer == null)
			{
				return;
			}

			// The guards above ensure that both values are non-null here.
			DataSettingsViewModel.NavigationManager = NavigationManager;
			await NavigationManager?.GetNavigation()
				.PushAsync(DataSettingsViewModel);
		}

		/// <summary>
		/// When OK is pressed, this clears WasAccessed on every DebugSettingsItem in every group
		/// and skips other ISettingItem types.
		/// </summary>
		private void OnOK_Handler(object sender, System.EventArgs e)
		{
			DataSettingsViewModel?.Items.ForEach(grouping =>
			{
				grouping.ForEach(itemInGroup =>
				{
					if (itemInGroup is DebugSettingsItem dbItem)
					{
						dbItem.WasAccessed = false;
					}
				});
			});
		}

		private ICommand _openSettingsCommand;
		public ICommand OpenSettingsCommand
		{
			get
			{
				// Created on first read and reused; a parameter that is not an INavigationManager
				// is ignored.
				_openSettingsCommand = _openSettingsCommand ?? _commandFactory.Create((s) =>
				{
					if(s is INavigationManager navigationManager)
					{
						NavigationManager = navigationManager;
						OpenSettings();
					}
				});

				return _openSettingsCommand;
			}
		}

        /// <summary>
        /// Overwrites the stored NavigationManager even with null, and a null value means no page
        /// is pushed; null text is shown as an empty string.
        /// </summary>
        public async void OpenDebug(string debugText, INavigationManager navigationManager)
        {
            NavigationManager = navigationManager;
            var vm = new HtmlEditorViewModel("Debug", debugText ?? string.Empty)
            {
                IsHtml = false
            };

            vm.OnOKSelected -= OpenDebugPage_OnOKSelected;
            // The handler detaches itself when OK is selected, so the page model does not keep a
            // subscription to this singleton.
            vm.OnOKSelected += OpenDebugPage_OnOKSelected;

            if (this.NavigationManager != null)
            {
                await this.NavigationManager?.GetNavigation().PushAsync<HtmlEditorViewModel>(vm);
            }
        }

		private ICommand _openDebugCommand;
        public ICommand OpenDebugCommand
        {
            get
            {
                // Relies on a NavigationManager stored earlier, for example by the settings
                // command; a parameter that is not a View is ignored.
                _openDebugCommand = _openDebugCommand ?? _commandFactory.Create((s) =>
                {
                    if(s is View view)
                    {
                        var debugText = DebugLog.RecursiveLog(view).ToString();
                        OpenDebug(debugText, this.NavigationManager);
                    }
                });

                return _openDebugCommand;
            }
        }
        
        /// <summary>
        /// The sender is the HtmlEditorViewModel created in OpenDebug. Its subscription is removed
        /// before the debug page is popped.
        /// </summary>
        private async void OpenDebugPage_OnOKSelected(object sender, TypedEventArgs<string> e)
        {
            ((HtmlEditorViewModel)sender).OnOKSelected -= OpenDebugPage_OnOKSelected;
            await this.NavigationManager?.GetNavigation().PopAsync();
        }

	}
}
