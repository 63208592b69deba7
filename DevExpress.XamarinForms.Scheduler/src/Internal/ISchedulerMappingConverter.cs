using System;

namespace DevExpress.XamarinForms.Scheduler.Internal {
	/// <summary>
	/// Two-way value conversion to a target type, with an extra parameter that is passed through.
	/// </summary>
	public interface ISchedulerMappingConverter {
		object Convert(object obj, Type targetType, object parameter);
		object ConvertBack(object obj, Type targetType, object parameter);
	}
}
