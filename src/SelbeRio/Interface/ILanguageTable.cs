namespace SelbeRio.Interface
{
	public interface ILanguageTable
	{
		/// <summary>
		/// Returns the text this table holds for a label.
		/// </summary>
		string getText(string label);
	}
}
