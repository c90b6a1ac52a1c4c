using System.Collections.Generic;

/// <summary>
/// One question of the server's questionnaire: its options (Select) and free-text entries (Readme).
/// </summary>
public class QuestionnaireData
{
	public enum AnswerType
	{
		SingleSelect,
		MultiSelect,
		Filling,
	}

	public enum SelectEnum
	{
		Select,
		Readme,
	}

	public class Item
	{
		public SelectEnum selectType;
		public string data;
	}

	public string _title;
	public string _qid;
	/// <summary>"1" when the question must be answered.</summary>
	public string _essential;
	public AnswerType _answerType;
	public List<Item> _Items = new List<Item>();
}
