namespace kontirdotnet.usercontrols
{
    /// <summary>
    /// TextBox of the forms (uc:MyTextBox): strproc.ControlsReadOnly, Controlsenable and FocusKeres handle it as a TextBox.
    /// </summary>
    public class MyTextBox : System.Windows.Controls.TextBox
    {
    }
}
