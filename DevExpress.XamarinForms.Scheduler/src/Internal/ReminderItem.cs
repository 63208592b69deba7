/*
 * Reminder attached to a single appointment. It is identified by a Guid created at construction
 * and holds how long before the appointment's start it fires; both public properties raise change
 * notifications through SetProperty.
 */
using System;

namespace DevExpress.XamarinForms.Scheduler.Internal {
    class ReminderItem : NotifyPropertyChangedBase {
        TimeSpan timeBeforeStart;
        SchedulerDataStorage scheduler;
        AppointmentItem appointment;
        object id;
        public object Id {
            get { return id; }
            set { SetProperty(ref id, value); }
        }
        public TimeSpan TimeBeforeStart {
            get { return timeBeforeStart; }
            set { SetProperty(ref timeBeforeStart, value); }
        }
        internal AppointmentItem Appointment {
            get { return appointment; }
        }
        public ReminderItem() {
            Id = System.Guid.NewGuid();
        }
        public ReminderItem(TimeSpan timeBeforeStart) : this() {
            TimeBeforeStart = timeBeforeStart;
        }
        /// <summary>
        /// Binding again to the same appointment is allowed and only replaces the scheduler;
        /// binding to a different appointment throws until UnInit clears the owner.
        /// </summary>
        internal void Init(SchedulerDataStorage scheduler, AppointmentItem appointment) {
            if(this.appointment != null && this.appointment != appointment)
                throw new InvalidOperationException("This reminder is already assigned to an appointment.");
            this.scheduler = scheduler;
            this.appointment = appointment;
        }
        internal void UnInit() {
            this.scheduler = null;
            this.appointment = null;
        }
        /// <summary>
        /// The copy gets a fresh Guid from the constructor, keeps the lead time and the scheduler,
        /// and is bound to owner by setting fields directly, so no change events are raised.
        /// </summary>
        internal ReminderItem Clone(AppointmentItem owner) {
            return new ReminderItem() {
                timeBeforeStart = timeBeforeStart,
                scheduler = scheduler,
                appointment = owner
            };
        }
    }
}
