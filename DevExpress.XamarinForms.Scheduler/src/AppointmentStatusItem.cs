/*
 * Wraps a status record from a bound source object in the same way as labels. Bind links Id,
 * Caption and Color to the mapped source fields and links the mapped custom fields into
 * CustomFields, and UnBind disposes those links and clears CustomFields. Unlike labels, Color has
 * one write path with no internal or external distinction.
 */
namespace DevExpress.XamarinForms.Scheduler {
    using Xamarin.Forms;
    using DevExpress.XamarinForms.Scheduler.Internal;
    using DevExpress.Utils;

    public class AppointmentStatusItem : SourceObjectContainer {
        internal static AppointmentStatusItem Default { get { return _default; } }
        internal AppointmentStatusMappings Mappings { get { return (AppointmentStatusMappings)base.Mappings; } }

        /// <summary>
        /// Binders are disposed in the reverse of their creation order, and nulling the fields
        /// makes a second UnBind do nothing.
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
            // Properties with a null mapping stay unbound, while custom fields are bound
            // regardless.
            if(Mappings.Id != null)
                MappingsHelper.BindObject(this, binder, "Id", x => x.Mappings.Id, x => x.Id, (x, v) => x.Id = v);
            if(Mappings.Caption != null)
                MappingsHelper.BindString(this, binder, "Caption", x => x.Mappings.Caption, x => x.Caption, (x, v) => x.Caption = v);
            if(Mappings.Color != null)
                MappingsHelper.BindColor(this, binder, "Color", Mappings.ColorSavingType, x => x.Mappings.Color, x => x.Color, (x, v) => x.Color = v);
            MappingsHelper.BindCustomFields(this, customFieldsBinder, Mappings);
        }
        IDataBinder<AppointmentStatusItem> binder;
        IDataBinder<ExpandoDictionaryObject> customFieldsBinder;
        /// <summary>
        /// Fallback item whose Caption and Color are left unset.
        /// </summary>
        static readonly AppointmentStatusItem _default = new AppointmentStatusItem();
        public AppointmentStatusItem() { }

        string caption;
        public string Caption {
            get { return caption; }
            set { this.SetProperty(ref caption, value, "Caption"); }
        }
        Color color;
        public Color Color {
            get { return color; }
            // Any write, whether from the binder or from code, replaces the color.
            set { this.SetProperty(ref color, value, "Color"); }
        }
    }
}
