/*
 * Holds a button's help target as a type and a path, and checks that the two agree.
 */
namespace DalneNex.Connect.Common
{
	public class ButtonHelp
	{
		public ButtonHelpType Type { get; set; }
		public string Path { get; set; }

        public bool IsValid()
		{
			// A None type is valid only with the path "about:blank"; any other type needs a
			// non-empty path.
			return
				(Type == ButtonHelpType.None && Path == "about:blank")
				||
				(Type != ButtonHelpType.None && !string.IsNullOrEmpty(Path));
		}
	}
}
