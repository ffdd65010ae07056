using System;
using System.Collections;

namespace SystemFrameworks.Utils
{
    /// <summary>
    /// Class used to create new names, e.g. when creating a new project,
    /// questionnaire or generating new output.
    /// </summary>
    public class NameCreator
    {
        /// <summary>
        /// Name creator class constructor - used by no one.
        /// </summary>
        protected NameCreator()
        {
        }

        /// <summary>
        /// Creates a new name based on the given name base and the
        /// given existing names.
        /// </summary>
        /// <param name="names">The existing names.</param>
        /// <param name="nameBase">The beginning of the name to be created.</param>
        /// <returns>A new name.</returns>
        public static string GetName(string[] names, string nameBase)
        {
            if (nameBase == null || nameBase.Length == 0)
                throw new ArgumentException("nameBase must not be null or blank");

            ArrayList numbers = new ArrayList();
            for (int i = 0; i < names.GetLength(0); i++)
            {
                // Only names made of the base plus an integer suffix count; "Project3" with base
                // "Project" gives 3, while "Project3a" is ignored.
                if (names[i].StartsWith(nameBase))
                {
                    string numText = names[i].Substring(nameBase.Length);
                    try
                    {
                        int num = Convert.ToInt32(numText);
                        numbers.Add(num);
                    }
                    catch
                    {
                    }
                }
            }
            if (numbers.Count > 0)
            {
                numbers.Sort();
                // Returns one more than the highest suffix, so gaps are not reused: {1, 5} gives
                // base + "6".
                return nameBase + ((int)numbers[numbers.Count - 1] + 1);
            }
            // No existing name with a numeric suffix, so numbering starts at 1.
            return nameBase + "1";
       }
    }
}
