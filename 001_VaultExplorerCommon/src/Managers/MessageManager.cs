/*
 * Lazily created singleton that shows an error message box with an OK button. ShowExtendedMessage
 * puts the message on its own line and appends each error right after it with no separator, so
 * errors need their own line breaks to appear on separate lines.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace VaultExplorer.Common.Managers;

public class MessageManager
{
    private static MessageManager instance;

    private MessageManager()
    {

    }

    public static MessageManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new MessageManager();
            }
            return instance;
        }
    }

    public void ShowExtendedMessage(string title, string message, List<string> errors)
    {
        StringBuilder messageConc = new StringBuilder(message + System.Environment.NewLine);

        errors.ForEach(i => messageConc.Append(i));
        MessageBox.Show(messageConc.ToString(), title, MessageBoxButtons.OK, MessageBoxIcon.Error);
    }
}
