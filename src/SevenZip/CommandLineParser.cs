/*
 * Declares two exceptions with fixed messages, "Data Error" and "Invalid Parameter", and two plain
 * holders used in command-line parsing. CommandForm pairs an ID string with a post-string flag,
 * and CommandSubCharsSet holds a character set and whether it may be empty.
 */
using System;

namespace SevenZip
{
    internal class DataErrorException : ApplicationException
    {
        public DataErrorException() : base("Data Error") { }
    }

    internal class InvalidParamException : ApplicationException
    {
        public InvalidParamException() : base("Invalid Parameter") { }
    }
}

namespace SevenZip.CommandLineParser
{
    public class CommandForm
    {
        public string IDString = "";
        public bool PostStringMode = false;

        public CommandForm(string idString, bool postStringMode)
        {
            IDString = idString;
            PostStringMode = postStringMode;
        }
    }

    class CommandSubCharsSet
    {
        public string Chars = "";
        public bool EmptyAllowed = false;
    }
}
