/*
 * Static facade over a DXP logger named VaultExplorer. Until Initialize has run, every call is
 * silently dropped because the logger field is null. The exception overloads reuse the string
 * overloads through Log. They write the optional message and then the full exception text as two
 * separate entries at the chosen level.
 */
using System;

namespace VaultExplorer.Common.Managers;

using DXP;

public static class Logger
{
    private static DXP.ILogger logger;

    public static void Initialize()
    {
        // Must run before any logging is wanted; calling it again replaces the logger.
        logger = DXP.IClientAPI_InterfaceHelper.GetLogManager(DXP.IClientHelper.GetClientAPI(DXP.GlobalVars.Client)).CreateLogger("VaultExplorer");
    }

    private static string ExceptionToString(Exception exception)
    {
        return exception.ToString();
    }

    private static void LogIf(Action<string> log, bool condition, string message)
    {
        if (condition)
        {
            log(message);
        }
    }

    /// <summary>
    /// When a message is given, it goes into its own entry ahead of the exception's ToString text,
    /// which includes the type, message and stack trace.
    /// </summary>
    private static void Log(Action<string> log, Exception exception, string? message = null)
    {
        if (message != null)
        {
            log(message);
        }

        log(ExceptionToString(exception));
    }

    public static void Fatal(string message)
    {
        if (logger != null)
        {
            logger.Fatal(message);
        }
    }

    public static void Error(string message)
    {
        if (logger != null)
        {
            logger.Error(message);
        }
    }
        

    public static void Info(string message)
    {
        if (logger != null)
        {
            logger.Info(message);
        }
    }
        

    public static void Debug(string message)
    {
        if (logger != null)
        {
            logger.Debug(message);
        }
    }
        

    public static void Trace(string message)
    {
        if (logger != null)
        {
            logger.Trace(message);
        }
    }
        

    public static void Warn(string message)
    {
        if (logger != null)
        {
            logger.Warn(message);
        }
    }

    /// <summary>
    /// The message is formatted with string.Format before the null-logger check, so mismatched
    /// placeholders throw even when logging is not initialized.
    /// </summary>
    public static void Debug(string message, params object[] parameters)
    {
        Debug(string.Format(message, parameters));
    }

    public static void Fatal(Exception exception, string? message = null)
    {
        Log(Fatal, exception, message);
    }

    /// <summary>
    /// Unlike the other exception overloads, this one takes no message, so only the exception text
    /// is logged.
    /// </summary>
    public static void Error(Exception exception)
    {
        Log(Error, exception);
    }

    public static void Debug(Exception exception, string? message = null)
    {
        Log(Debug, exception, message);
    }

    public static void Trace(Exception exception, string? message = null)
    {
        Log(Trace, exception, message);
    }

    public static void Warn(Exception exception, string? message = null)
    {
        Log(Warn, exception, message);
    }

    public static void DebugIf(bool condition, string message)
    {
        LogIf(Debug, condition, message);
    }
}
