// Stand-in for the host's command router (DXP.Utils.MessageRouterSend/PostCommandToModule) and
// its task dialog (DXP.Utils.RunTaskDialogEx). Commands are recorded and answered by the handler
// the caller registers; the dialog's answer is what the caller sets.
using System;
using System.Collections.Generic;
using DXP;

namespace HostStandIn
{
    /// <summary>One command given to the router. A handler may change Parameters; the sender gets them back.</summary>
    public class RoutedCommand
    {
        public string ModuleCommand { get; set; }
        public string Parameters { get; set; }
        public object Context { get; set; }
        /// <summary>True for a posted command, false for a sent one.</summary>
        public bool Posted { get; set; }
    }

    public static class CommandRouter
    {
        private static readonly object gate = new object();
        private static readonly Dictionary<string, Func<RoutedCommand, bool>> handlers =
            new Dictionary<string, Func<RoutedCommand, bool>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Every command sent or posted, in order.</summary>
        public static List<RoutedCommand> Commands { get; } = new List<RoutedCommand>();

        /// <summary>Registers the handler for a "Module:Command"; it returns whether the command was carried out.</summary>
        public static void Register(string moduleCommand, Func<RoutedCommand, bool> handler)
        {
            lock (gate) handlers[moduleCommand] = handler;
        }

        public static void Clear()
        {
            lock (gate) { handlers.Clear(); Commands.Clear(); }
        }

        /// <summary>A command with no handler is recorded and answers false. A posted command runs at once here.</summary>
        public static bool Route(string moduleCommand, ref string parameters, object context, bool posted)
        {
            var command = new RoutedCommand { ModuleCommand = moduleCommand, Parameters = parameters, Context = context, Posted = posted };
            Func<RoutedCommand, bool> handler;
            lock (gate)
            {
                Commands.Add(command);
                handlers.TryGetValue(moduleCommand ?? string.Empty, out handler);
            }
            if (handler == null) return false;
            var result = handler(command);
            parameters = command.Parameters;
            return result;
        }
    }

    /// <summary>One task dialog as the code asked for it. The answer may set VerificationChecked.</summary>
    public class TaskDialogRequest
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public List<string> Buttons { get; set; }
        public TaskDialogIcon Icon { get; set; }
        public bool ShowVerification { get; set; }
        public string VerificationText { get; set; }
        public bool VerificationChecked { get; set; }
    }

    public static class TaskDialogs
    {
        /// <summary>The user's answer, set by the caller. With none set, showing a dialog throws.</summary>
        public static Func<TaskDialogRequest, TaskDialogResult> Answer { get; set; }

        /// <summary>Every dialog shown, in order.</summary>
        public static List<TaskDialogRequest> Shown { get; } = new List<TaskDialogRequest>();

        public static TaskDialogResult Run(string title, string text, List<string> buttons, TaskDialogIcon icon,
            bool showVerification, string verificationText, ref bool verificationChecked)
        {
            var request = new TaskDialogRequest
            {
                Title = title, Text = text, Buttons = buttons, Icon = icon,
                ShowVerification = showVerification, VerificationText = verificationText, VerificationChecked = verificationChecked
            };
            lock (Shown) Shown.Add(request);
            var answer = Answer ?? throw new InvalidOperationException("No answer set for the task dialog (HostStandIn.TaskDialogs.Answer).");
            var result = answer(request);
            verificationChecked = request.VerificationChecked;
            return result;
        }
    }
}
