namespace ReflectionStudio.Core.SystemPolicies
{
    /// <summary>
    /// A stock movement rule: the movement code, the sign it adds to stock with, and its label.
    /// </summary>
    public class TrisType
    {
        public string Code { get; }
        public string Sign { get; }
        public string Label { get; }

        public TrisType(string code, string sign, string label)
        {
            Code = code;
            Sign = sign;
            Label = label;
        }
    }
}
