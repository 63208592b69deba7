/*
 * Asynchronous dialogs: an alert whose task gives a bool, and a selection among string options
 * whose task gives a string.
 */
using System.Threading.Tasks;

namespace DevExpress.XamarinForms.Scheduler {
	public interface IDialogService {
		Task<bool> DisplayAlertMessage(string title, string message, string accept, string cancel);
		Task<string> DisplaySelectItemDialog(string title, string cancel, params string[] options);
	}
}
