using BelbeTraSystem.Enum;

namespace BelbeTraSystem.Utility
{
    public static class Functions
    {
        /// <summary>
        /// The parts of the text between the separators.
        /// </summary>
        public static global::System.Collections.ArrayList Split(string separator, string text)
        {
            return new global::System.Collections.ArrayList((text ?? string.Empty).Split(new[] { separator }, global::System.StringSplitOptions.None));
        }

        /// <summary>
        /// The status type that a stored number stands for; text that is no number gives 0.
        /// </summary>
        public static AssignStatusType ConvertToAssignStatusType(string value)
        {
            int number;
            return (AssignStatusType)(int.TryParse(value, out number) ? number : 0);
        }

        /// <summary>
        /// The text made safe to stand inside a quoted SQL literal, as the gateways' Utility makes it.
        /// </summary>
        public static string ReplaceInputedString(this string inputedString)
        {
            return new BelbeTra.BLL.DAO.Utility().ReplaceInputedString(inputedString);
        }
    }
}
