/*
 * Key/value text pair, sent in Plan.TranslationStrings and returned by ISolver.SolverTranslations.
 */
using System.Runtime.Serialization;

namespace Think.ProblemSolver.Client.Data
{
    [DataContract]
    public class TranslationString
    {
        [DataMember]
        public string Key { get; set; }

        [DataMember]
        public string Value { get; set; }
    }
}
