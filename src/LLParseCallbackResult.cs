/// <summary>
/// The answer of a parse request: Result holds the JSON of the fetched objects, Error is set when it failed.
/// </summary>
public class LLParseCallbackResult
{
	public class LLParseError
	{
		public string ErrorDescription;
	}

	public string Result;
	public LLParseError Error;
}
