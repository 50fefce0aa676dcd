using System.Windows.Forms;

/// <summary>
/// The dialog the settings form's plug-in button opens.
/// </summary>
public sealed class AssemblyPickerForm : Form
{
}
