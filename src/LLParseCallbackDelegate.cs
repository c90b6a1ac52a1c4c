/// <summary>
/// Called with the answer of a parse request, either JSON or an error.
/// </summary>
public delegate void LLParseCallbackDelegate(LLParseCallbackResult result);
