/*
 * Wraps one exercise of a person's session as a list row for display. Text, Description, SuperSets
 * and Checked are worked out on every read from the stored Element and Fields through SCHelper and
 * CommonSC, so nothing about them is cached. Writing Checked marks the exercise complete or
 * incomplete through SCHelper and then notifies listeners. Colors and session-level flags are
 * plain notifying properties that the list view sets from outside.
 */
using DalneTor.Core;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.SC;
using static FenlaNor.AMS.SC.CommonSC;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace FenlaNor.AMS.App
{
	public class SCEntitySessionExerciseListItem : ExtendedIListItem, IListItem, IGenericListItem<int>, IListItemBase, INotifyPropertyChanged
	{
		/// <summary>
		/// Store, strings and exercise map are never read here directly; they are only handed on to
		/// SCHelper to build the Description and Text.
		/// </summary>
		private SiteParametersContext _store;
		private IAMSStrings _amsStrings;
		private Dictionary<int, SCExercise> _exercises;

		private bool _canDeleteSession;
		public bool IsEnabled { get { return true; } }

		public IFPImageSource ImageSource { get { return null; } }

		private bool _sessionHasSuperSets;

		/// <summary>
		/// No backing field: completion is derived from Fields on each read, so the value follows
		/// whatever SCHelper wrote into them.
		/// </summary>
		public bool Checked { 
			get
			{
				return SCHelper.IsSessionElementComplete(Fields, true);
			}

			set
			{
				if (value == true)
				
					SCHelper.SetSCEntitySessionExerciseCompleted(Element, Fields);
				else
					SCHelper.SetSCEntitySessionExerciseIncompleted(Element, Fields);

				// Description is raised as well because its text is built from the same Fields
				// that the completion change just altered.
				OnPropertyChanged("Description");
				OnPropertyChanged("Checked");
			} 
		}

		public void OnPropertyChanged(string propertyName)
		{
			// Copying the delegate first means a handler removed after the null check cannot leave
			// a null to be invoked.
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> Fields { get; set; }
		public SCEntitySessionExercise Element { get; set; }
		public SCPersonSession PersonSession { get; set; }
		public IList<SessionColumnSortKey> Keys { get; set; }
		public bool CanEdit { get; set; }

		private int _backgroundColorArgb = FPColor.DefaultBackgroundColor;
		private int _foregroundColorArgb = FPColor.DefaultTextColor;
		private int _selectedBackgroundColorArgb = FPColor.LightBlue;
		private int _selectedForegroundColorArgb = FPColor.White;

		/// <summary>
		/// References are stored as given with no null checks. Value, HasExerciseLink and
		/// CanViewItem dereference Element, so a null element fails when those are read, not here.
		/// </summary>
		public SCEntitySessionExerciseListItem(SCPersonSession personSession, SCEntitySessionExercise element, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields, IList<SessionColumnSortKey> keys, SiteParametersContext store, IAMSStrings amsStrings, Dictionary<int, SCExercise> exercises, bool canEdit)
		{
			CanEdit = canEdit;
			_exercises = exercises;
			Fields = fields;
			_amsStrings = amsStrings;
			PersonSession = personSession;
			Element = element;
			Keys = keys;
			_store = store;
		}

		public int BackgroundColorArgb
		{
			get { return _backgroundColorArgb; }
			set
			{
				// Notifies only on a real change, so assigning the same color again raises
				// nothing. The session flags further down notify on every set.
				if (_backgroundColorArgb != value)
				{
					_backgroundColorArgb = value;
					OnPropertyChanged("BackgroundColorArgb");
				}
			}
		}

		public int ForegroundColorArgb
		{
			get { return _foregroundColorArgb; }
			set
			{
				if (_foregroundColorArgb != value)
				{
					_foregroundColorArgb = value;
					OnPropertyChanged("ForegroundColorArgb");
				}
			}
		}

		public int SelectedBackgroundColorArgb
		{
			get { return _selectedBackgroundColorArgb; }
			set
			{
				if (_selectedBackgroundColorArgb != value)
				{
					_selectedBackgroundColorArgb = value;
					OnPropertyChanged("SelectedBackgroundColorArgb");
				}
			}
		}

		public int SelectedForegroundColorArgb
		{
			get { return _selectedForegroundColorArgb; }
			set
			{
				if (_selectedForegroundColorArgb != value)
				{
					_selectedForegroundColorArgb = value;
					OnPropertyChanged("SelectedForegroundColorArgb");
				}
			}
		}

		public string Description
		{
			get
			{
				// Rebuilt on each read. Any change to Fields must raise "Description" for bound
				// views to refresh.
				return SCHelper.GetDesc(PersonSession, Element, Fields, Keys, _store, _amsStrings, _exercises);
			}
		}

		public string ImageUrl
		{
			get { return String.Empty; }
		}

		public object Tag
		{
			get { return null; }
		}

		public string SuperSets
		{
			get
			{
				return CommonSC.GetSuperSetText(Fields);
			}
		}

		public string Text
		{
			get
			{
				return SCHelper.GetText(Element, Fields, Keys, _exercises);
			}
		}

		public bool HasExerciseLink
		{
			get { return Element.ExerciseId != FP.UnknownId; }
		}

		public string Tooltip
		{
			get { return String.Empty; }
		}

		/// <summary>
		/// The session exercise id serves as this item's integer key.
		/// </summary>
		public int Value
		{
			get { return Element.EntitySessionExerciseId; }
		}

		public bool CanDeleteSession
		{
			get { return _canDeleteSession; }
			set
			{
				_canDeleteSession = value;
				OnPropertyChanged("CanDeleteSession");
			}
		}

		public bool SessionHasSuperSets
		{
			get
			{
				return _sessionHasSuperSets;
			}
			set
			{
				_sessionHasSuperSets = value;
				OnPropertyChanged("SessionHasSuperSets");
			}
		}

		private bool _sessionCanEnterActuals;

		public bool SessionCanEnterActuals
		{
			get
			{
				return _sessionCanEnterActuals;
			}
			set
			{
				_sessionCanEnterActuals = value;
				OnPropertyChanged("SessionCanEnterActuals");
			}
		}

		public bool CanView
		{
			get { return CanViewItem(); }
		}

		/// <summary>
		/// Always false, whatever CanDeleteSession holds.
		/// </summary>
		public bool CanDelete { get { return false; } }
		public ListItemType ItemType { get { return ListItemType.SCEntitySessionExerciseListItem; } }
		public bool HasProgress { get { return false; } }

		public bool CanViewItem()
		{
			// The first true test wins, left to right. For example, an element with no detail, an
			// empty name and an unknown exercise id is still viewable when CanEdit is true.
			return SCHelper.DoesSessionElementIncludeDetail(Element, Fields) || !String.IsNullOrEmpty(Element.Name) || Element.ExerciseId != FP.UnknownId || CanEdit;
		}
	}
}
