/*
 * Saves a string array to a file as one line joined with '$' and reads that line back as an array
 * split on '$'.
 */
using System;
using System.IO;

namespace Utils
{
    public class DefaultStore
    {
        private string defaultFileLoc;
        /// <summary>
        /// The array that WriteToStoreFile saves. GetDefaultsFromFile returns what it reads and
        /// does not update this array.
        /// </summary>
        public string[] values;

        private string[] defaultValuesSet;
        private string fileString;
        /// <summary>
        /// A value that itself contains '$' comes back as two entries.
        /// </summary>
        private char VALUE_SEPARATOR = '$';
        
        public DefaultStore(string[] values, string defaultFileLoc)
        {
            this.values = values;
            this.defaultFileLoc = defaultFileLoc;
        }
        public void WriteToStoreFile()
        {            
            // The file is overwritten each time. Empty values survive as adjacent separators:
            // {"a", "", "b"} writes a$$b and reads back as three entries.
            fileString = string.Join(VALUE_SEPARATOR.ToString(), values);
            using (StreamWriter outputFile = new StreamWriter(defaultFileLoc))
            {
                outputFile.WriteLine(fileString);
            }
        }
        public string[] GetDefaultsFromFile()
        {
            using (StreamReader fileReader = new StreamReader(defaultFileLoc))
            {
                fileString = fileReader.ReadLine();
            }            
            // Only the first line is read. An empty file or an empty first line yields null, so an
            // array holding a single empty string reads back as null.
            if(!string.IsNullOrEmpty(fileString))
            {
                defaultValuesSet = fileString.Split(new char[] { VALUE_SEPARATOR });
            }
            else
            {
                defaultValuesSet = null;
            }
            return defaultValuesSet;
        }        
    }
}
