/*
 * Carries an untyped result tagged with an identifier string.
 */
using System;

namespace VaultExplorer.Common.EventArguments
{
    public class ResultsEventArgs : EventArgs
    {
        public Object Result { get; set; }

        public String Id { get; set; }  
    }
}
