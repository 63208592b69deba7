/*
 * Turns a bound OnClickCommand into a tap on the view: whenever the BindingContext changes, the
 * view rebuilds its gesture recognizers. It adds one tap recognizer only when a command is set.
 * That tap runs the command with the current CommandParameter.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace AMSApp.Renderers
{
	public class FPContentView : ContentView, IContentView
	{
		public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create("CommandParameter", typeof(object), typeof(FPContentView), null, BindingMode.TwoWay, null, null, null, null, null);

		public static readonly BindableProperty OnClickCommandProperty = BindableProperty.Create("OnClickCommand", typeof(Command), typeof(FPContentView), null, BindingMode.TwoWay, null, null, null, null, null);

		public Command OnClickCommand
		{
			get
			{
				return (Command)GetValue(OnClickCommandProperty);
			}
			set
			{
				SetValue(OnClickCommandProperty, value);
			}
		}

		public object CommandParameter
		{
			get
			{
				return GetValue(CommandParameterProperty);
			}
			set
			{
				SetValue(CommandParameterProperty, value);
			}
		}

		/// <summary>
		/// Explicit interface implementation that passes straight through to the base Content.
		/// </summary>
		View IContentView.Content
		{
			get
			{
				return base.Content;
			}
			set
			{
				base.Content = value;
			}
		}

		/// <summary>
		/// The tap is rebuilt only here, so setting OnClickCommand without a BindingContext change
		/// does not add or remove it.
		/// </summary>
		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();
			UpdateOnClickCommand();
		}

		private void UpdateOnClickCommand()
		{
			// Removes every recognizer on the view, including any added elsewhere.
			base.GestureRecognizers.Clear();
			if (OnClickCommand != null)
			{
				base.GestureRecognizers.Add(new TapGestureRecognizer
				{
					Command = new Command(delegate(object v)
					{
						// OnClickCommand and CommandParameter are read when the tap happens, not
						// when the recognizer was built.
						OnClickCommand.Execute(CommandParameter);
					})
				});
			}
		}
	}
}
