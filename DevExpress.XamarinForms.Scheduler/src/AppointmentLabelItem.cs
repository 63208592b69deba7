/*
 * Wraps a label record from a bound source object: Bind links Id, Caption and Color to the mapped
 * source fields, and links the mapped custom fields into CustomFields. UnBind disposes those
 * links. Public color writes lock out later internal ones.
 */
namespace DevExpress.XamarinForms.Scheduler {
    using Xamarin.Forms;
    using DevExpress.XamarinForms.Scheduler.Internal;
    using DevExpress.Utils;

    public class AppointmentLabelItem : SourceObjectContainer {
        internal static AppointmentLabelItem Default { get { return _default; } }
        internal AppointmentLabelMappings Mappings { get { return (AppointmentLabelMappings)base.Mappings; } }

        /// <summary>
        /// Disposes both binders and nulls them, so a repeated call does nothing, then clears the
        /// copied custom fields.
        /// </summary>
        protected override void UnBind() {
            if(customFieldsBinder != null) {
                customFieldsBinder.Dispose();
                customFieldsBinder = null;
            }
            if(binder != null) {
                binder.Dispose();
                binder = null;
            }
            CustomFields.Clear();
        }
        protected override void Bind() {
            binder = DataBinder.New(this, SourceObject, false);
            customFieldsBinder = DataBinder.New(CustomFields, SourceObject, false);
            // A null mapping leaves the property unbound and settable by hand.
            if(Mappings.Id != null)
                MappingsHelper.BindObject(this, binder, "Id", x => x.Mappings.Id, x => x.Id, (x, v) => x.Id = v);
            if(Mappings.Caption != null)
                MappingsHelper.BindString(this, binder, "Caption", x => x.Mappings.Caption, x => x.Caption, (x, v) => x.Caption = v);
            // The setter runs through the public Color property, so colors read from the source
            // count as external writes.
            if(Mappings.Color != null)
                MappingsHelper.BindColor(this, binder, "Color", Mappings.ColorSavingType, x => x.Mappings.Color, x => x.Color, (x, v) => x.Color = v);
            MappingsHelper.BindCustomFields(this, customFieldsBinder, Mappings);
        }

        IDataBinder<AppointmentLabelItem> binder;
        IDataBinder<ExpandoDictionaryObject> customFieldsBinder;
        
        static readonly AppointmentLabelItem _default = new AppointmentLabelItem() { Color = DXColor.White };

        string caption;
        public string Caption {
            get { return caption; }
            set { this.SetProperty(ref caption, value, "Caption"); }
        }
        Color color;
        public Color Color {
            get { return color; }
            set {
                SetColor(value, false);
            }
        }
        /// <summary>
        /// Internal writes are dropped once an external write has changed the color: after Color =
        /// Red, SetColor(Blue, true) leaves Red in place. The flag is raised only when SetProperty
        /// reports a change.
        /// </summary>
        internal void SetColor(Color value, bool internalSet) {
            if(internalSet && colorIsSetExternally)
                return;
            if(this.SetProperty(ref color, value, "Color"))
                colorIsSetExternally |= !internalSet;
        }
        bool colorIsSetExternally = false;
    }
}
