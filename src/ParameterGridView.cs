using System.Windows.Forms;

namespace LorriLix
{
    /// <summary>
    /// The name/value grid of the tool windows. The windows build its columns and rows
    /// themselves and use it as a plain DataGridView.
    /// </summary>
    public class ParameterGridView : DataGridView
    {
    }
}
