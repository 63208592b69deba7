/*
 * Adapts a group for display in a list, exposing its name as Text and its id as Value, and keeping
 * display state (colours, image, check mark) on the item itself. Setters for that display state
 * notify bound views through PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.App
{
	public class GroupListItem : IListItem, IGenericListItem<int>, IListItemBase, INotifyPropertyChanged
	{
		/// <summary>
		/// Colours are held as packed ARGB integers, starting from the FPColor defaults.
		/// </summary>
		private int _backgroundColorArgb = FPColor.DefaultBackgroundColor;
		private int _foregroundColorArgb = FPColor.DefaultTextColor;
		private int _selectedBackgroundColorArgb = FPColor.LightBlue;
		private int _selectedForegroundColorArgb = FPColor.White;

		private IFPImageSource _imageSource = null;
		private bool _checked = false;
		private string _imageUrl;

		private Group _group;

		public bool IsEnabled
		{
			get
			{
				// Group items are always reported as enabled.
				return true;
			}
		}

		public IFPImageSource ImageSource
		{
			get
			{
				return _imageSource;
			}
			set
			{
				_imageSource = value;
				// Raised on every assignment, even when the value is unchanged.
				OnPropertyChanged();
			}
		}

		public bool Checked
		{
			get
			{
				return _checked;
			}
			set
			{
				_checked = value;
				OnPropertyChanged();
			}
		}

		public string Description
		{
			get
			{
				throw new NotImplementedException();
			}
			set
			{
				throw new NotImplementedException();
			}
		}

		public string ImageUrl
		{
			get
			{
				return _imageUrl;
			}
			set
			{
				_imageUrl = value;
				OnPropertyChanged();
			}
		}

		public int BackgroundColorArgb
		{
			get { return _backgroundColorArgb; }
			set
			{
				// Notifies only on an actual change, unlike ImageSource, Checked and ImageUrl.
				if (_backgroundColorArgb != value)
				{
					_backgroundColorArgb = value;
					OnPropertyChanged();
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
					OnPropertyChanged();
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
					OnPropertyChanged();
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
					OnPropertyChanged();
				}
			}
		}

		public object Tag
		{
			get
			{
				throw new NotImplementedException();
			}
			set
			{
				throw new NotImplementedException();
			}
		}

		public string Text
		{
			get
			{
				// Reads and writes the wrapped group's name directly.
				return _group.Name;
			}
			set
			{
				_group.Name = value;
			}
		}

		public string Tooltip
		{
			get
			{
				throw new NotImplementedException();
			}
			set
			{
				throw new NotImplementedException();
			}
		}

		public int Value
		{
			get
			{
				// The group's id is the item's Value, the int key from IGenericListItem<int>.
				return _group.GroupId;
			}
			set
			{
				_group.GroupId = value;
			}
		}

		/// <summary>
		/// CallerMemberName fills in the calling property, so setting Checked raises the event with
		/// "Checked"; with no subscribers nothing happens.
		/// </summary>
		void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		public GroupListItem(Group group)
		{
			// The group is stored unchecked; Text and Value read from it on each access.
			_group = group;
		}

		public event PropertyChangedEventHandler PropertyChanged;
	}
}
