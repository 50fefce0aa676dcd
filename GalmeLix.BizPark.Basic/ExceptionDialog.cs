/*
 * Shows a modal error message box with an OK button, the given title and message.
 */
using System.Windows.Forms;

namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// 错误信息对话框
	/// </summary>
	public class ExceptionDialog
	{
		public static void Show(string title, string message)
		{
			MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}
}
