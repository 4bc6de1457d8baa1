/*
 * Exposes the local time, machine name and user name, each read anew whenever the property is
 * read.
 */
using System;

namespace FileWrangler.Engine.Scripting.Token.Model
{
    public class SystemPresenter
    {
        public DateTime DateNow { get { return DateTime.Now; } }

        public string ComputerName { get { return Environment.MachineName; } }

        public string UserName { get { return Environment.UserName; } }
    }
}
