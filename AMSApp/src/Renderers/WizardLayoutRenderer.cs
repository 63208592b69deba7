/*
 * An AbsoluteLayout that hosts a wizard's laid-out fields and scales them to its current size. On
 * each non-null binding-context change it creates a fresh LayoutState and publishes commands and
 * functions to the bound view model through TwoWay and OneWayToSource bindings: page navigation,
 * formula results, field value reads and person-id filtering of video pickers. Sizing runs on size
 * allocation and on display changes. When width or height differ from the last pass, it rescales
 * the font, padding and corner radius of every field view in the state, and moves field frames
 * when fixed frames apply. It then adjusts an ancestor AbsoluteLayout's height by the layout's
 * aspect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using AMSApp.Helpers;
using AMSApp.ViewModels;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Xamarin.Core;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms;

namespace AMSApp.Renderers
{
	public class WizardLayoutRenderer : AbsoluteLayout
	{
		/// <summary>
		/// Resolved once per instance; the constructor subscribes to its Display.
		/// </summary>
		private IDevice _device = Resolver.Resolve<IDevice>();

		/// <summary>
		/// Size of the last scaling pass. It starts at -1, so the first pass with a real size
		/// differs and rescales every field.
		/// </summary>
		double _width = -1;
		double _height = -1;
		public WizardLayoutRenderer() 
		{
			// Display changes rerun sizing as well, and the scaling pass is skipped when the size
			// is unchanged. The handler holds the layout weakly and removes itself once the layout
			// is collected, so a closed wizard page is not kept alive by the display.
			AMSApp.Helpers.DeviceHelper.FollowDisplay(_device.Display, this, (layout, s, e) => layout.Display_PropertyChanged(s, e));
		}

		/// <summary>
		/// Each allocation reruns the pass; an unchanged size skips field rescaling, but the
		/// ancestor height is still set.
		/// </summary>
		protected override void OnSizeAllocated(double width, double height)
		{
			base.OnSizeAllocated(width, height);
			OnSizeChanged();
		}

		void Display_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			OnSizeChanged();
		}

		public ICommand GoToPageCommand
		{
			get { return (ICommand)GetValue(GoToPageCommandProperty); }
			set { SetValue(GoToPageCommandProperty, value); }
		}

		public ICommand<IList<int>> FilterByPersonIdsCommand
		{
			get { return (ICommand<IList<int>>)GetValue(FilterByPersonIdsCommandProperty); }
			set { SetValue(FilterByPersonIdsCommandProperty, value); }
		}

		public Func<IList<LayoutFieldValue>> GetAllSourceLayoutFieldValuesFunc
		{
			get { return (Func<IList<LayoutFieldValue>>)GetValue(GetAllSourceLayoutFieldValuesFuncProperty); }
			set { SetValue(GetAllSourceLayoutFieldValuesFuncProperty, value); }
		}

		public Func<IList<LayoutFieldValue>> GetAllLayoutFieldValuesFunc
		{
			get { return (Func<IList<LayoutFieldValue>>)GetValue(GetAllLayoutFieldValuesFuncProperty); }
			set { SetValue(GetAllLayoutFieldValuesFuncProperty, value); }
		}

		public IAsyncCommand<ViewModels.SetFormulaResultParams> SetFormulaResultsCommand
		{
			get { return (IAsyncCommand<ViewModels.SetFormulaResultParams>)GetValue(SetFormulaResultsCommandProperty); }
			set { SetValue(SetFormulaResultsCommandProperty, value); }
		}

		public WizardModel Model
		{
			get { return (WizardModel)GetValue(ModelProperty); }
			set { SetValue(ModelProperty, value); }
		}

        /// <summary>
        /// OneWayToSource: this layout creates the function and the binding writes it into the view
        /// model; no value flows back.
        /// </summary>
        public static readonly BindableProperty GetAllSourceLayoutFieldValuesFuncProperty = BindableProperty.Create("GetAllSourceLayoutFieldValuesFunc",
            typeof(Func<IList<LayoutFieldValue>>),
            typeof(WizardLayoutRenderer), null,
            BindingMode.OneWayToSource);

        public static readonly BindableProperty GetAllLayoutFieldValuesFuncProperty = BindableProperty.Create("GetAllLayoutFieldValuesFunc",
			typeof(Func<IList<LayoutFieldValue>>),
			typeof(WizardLayoutRenderer), null,
			BindingMode.OneWayToSource);

		/// <summary>
		/// OneWay from the context; GoToPage and the sizing pass read CurrentLayout and
		/// CurrentLayoutId from it.
		/// </summary>
		public static readonly BindableProperty ModelProperty = BindableProperty.Create("Model",
			typeof(WizardModel),
			typeof(WizardLayoutRenderer), null,
			BindingMode.OneWay);

		public static readonly BindableProperty GoToPageCommandProperty = BindableProperty.Create("GoToPageCommand",
			typeof(ICommand),
			typeof(WizardLayoutRenderer), null,
			BindingMode.TwoWay);

        public static readonly BindableProperty FilterByPersonIdsCommandProperty = BindableProperty.Create("FilterByPersonIdsCommand",
            typeof(ICommand<IList<int>>),
            typeof(WizardLayoutRenderer), null,
            BindingMode.TwoWay);

        public static readonly BindableProperty SetFormulaResultsCommandProperty = BindableProperty.Create("SetFormulaResultsCommand",
			typeof(IAsyncCommand<ViewModels.SetFormulaResultParams>),
			typeof(WizardLayoutRenderer), null,
			BindingMode.TwoWay);

		/// <summary>
		/// Replaced on every non-null binding-context change. The lambdas below read State through
		/// this, so they use the newest instance when they run.
		/// </summary>
		public LayoutState State { get; set; }

		public void GoToPage()
		{
			// Width and Height are truncated to int, e.g. 412.7 by 300.2 passes 412 by 300.
			LayoutState.GoToPage(Model, State, this, Model.CurrentLayoutId, (int)Width, (int)Height);
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			// A null context leaves the previous State and published commands in place.
			if (BindingContext != null)
			{
				State = new LayoutState();

				SetFormulaResultsCommand = new AsyncCommand<ViewModels.SetFormulaResultParams>(async (ViewModels.SetFormulaResultParams data) =>
					{
						// Passes the size of the last scaling pass, not the live Width and Height;
						// before any pass this is -1 by -1.
						await LayoutState.SetFormulaResultsAsync(data.FormulaResults, data.LayoutField, State, Model, this, (int)_width, (int)_height, data.FieldOptionName);
					});

				GoToPageCommand = new Command(x =>
                {
                    GoToPage();
                });

				GetAllLayoutFieldValuesFunc = () =>
				{
					return State.GetAllLayoutFieldValues(Model);
				};

				GetAllSourceLayoutFieldValuesFunc = () =>
				{
					return State.GetAllSourceLayoutFieldValues(Model);
				};

                // Takes every field view in State whose control type is VideoPicker, casts its
                // content to VideoPicker and hands each one the person ids.
                FilterByPersonIdsCommand = new CustomCommand<IList<int>>((IList<int> personIds) =>
            {
                State.LayoutFieldViewsDictionary.Select(pair =>
                {
                  return pair.Value;
              }
              ).Where(layoutFieldView => layoutFieldView.LayoutField.ControlType == FPControlType.VideoPicker)
              .Select(x => x.View.Content as VideoPicker)
              .ForEach(vp =>
              {
                  vp.FilterByPersonIdsIfVideosExist(personIds);
              });
            });

				// Routes the model's layout events to the newly created State, replacing the
				// handler of any earlier one.
				Model.LayoutEventHandler = State.LayoutEventHandler;
			}
		}

		void OnSizeChanged()
		{
			double newWidth = this.Width;
			double newHeight = this.Height;

            if (Model != null)
            {
                // Exact comparison: only a change in width or height rescales fields; the ancestor
                // height and stored size below are updated either way.
                if (_width != newWidth || _height != newHeight)
                {
					if (State != null && State.CurrentLayoutBackgroundImage != null)
					{
						State.CurrentLayoutBackgroundImage.WidthRequest = Width;
						State.CurrentLayoutBackgroundImage.HeightRequest = Height;
					}

					// One font scale, from the designed layout size against the actual size, is
					// applied to every field.
					float fontScale = LayoutHelper.GetFontScale(Model.CurrentLayout.LayoutWidth, Model.CurrentLayout.LayoutHeight, (int)newWidth, (int)newHeight);
                    IList<LayoutFieldView> layoutFieldViews = State.GetLayoutFieldViews();
                    // Separate horizontal and vertical scales, so padding and corner radii follow
                    // each axis on its own.
                    double horizontalScale = LayoutBuilder.GetScale(newWidth, Model.CurrentLayout.LayoutWidth);
                    double verticalScale = LayoutBuilder.GetScale(newHeight, Model.CurrentLayout.LayoutHeight);

                    foreach (var layoutFieldView in layoutFieldViews)
                    {
                        var layoutField = layoutFieldView.LayoutField;

                        // Frames are repositioned only when FixedFrameOnly holds; otherwise a size
                        // change alters fonts, padding and radii alone.
                        if (LayoutBuilder.FixedFrameOnly())
                        {
                            LayoutBuilder.SetFrameInternal(Model.CurrentLayout, layoutField, newWidth, newHeight,
                                Model.CurrentLayout.Aspect, layoutFieldView.View,
                                LayoutBuilder.LayoutScale.Create(newWidth, newHeight, Model.CurrentLayout, Model.CurrentLayout.Aspect));

                        }

                        LayoutBuilder.SetFont(layoutField.ControlType, layoutField.FontSize, layoutField.FontItalic,
                            layoutField.FontBold, layoutField.FontFamily, layoutFieldView.View.Content, fontScale);

                        LayoutBuilder.SetPadding(layoutField.ControlType, layoutField.PaddingLeft, layoutField.PaddingTop,
                            layoutField.PaddingRight, layoutField.PaddingBottom, layoutFieldView.View, horizontalScale,
                            verticalScale, PageAction.Edit, layoutField);

                        LayoutBuilder.SetCornerRadius(layoutField, layoutFieldView.View, horizontalScale, verticalScale);
					}
                }

				// Looked up on each pass; with no AbsoluteLayout ancestor, no height is set.
				AbsoluteLayout absLayout = FenlaNor.AMS.Xamarin.Forms.VisualTreeHelper.GetAncestor<AbsoluteLayout>(this);

				Page page = FenlaNor.AMS.Xamarin.Forms.VisualTreeHelper.GetAncestor<Page>(this);

				if (absLayout != null)
				{
					switch (Model.CurrentLayout.Aspect)
					{
						case FenlaNor.AMS.Metadata.Aspect.Vertical:
							// Keeps the designed aspect ratio at the current width, e.g. designed
							// 800 by 1200 at width 400 gives 400 / 800 * 1200 = 600.
							absLayout.HeightRequest = ((Width / Model.CurrentLayout.LayoutWidth) * Model.CurrentLayout.LayoutHeight);
							break;
						case FenlaNor.AMS.Metadata.Aspect.Square:
							// Takes the containing page's full height; aspects other than Vertical
							// and Square leave HeightRequest unchanged.
							absLayout.HeightRequest = page.Height;
							break;
					}
				}

				// Stored after both branches, so the next pass compares against this size.
				_width = newWidth;
                _height = newHeight;
            }
        }
	}
}
