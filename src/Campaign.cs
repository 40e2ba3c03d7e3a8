/// <summary>
/// Immutable campaign description; all values are fixed by the constructor.
/// </summary>
public class Campaign
{
	private string _name;
	private string _shortDescription;
	private string _completeDescription;
	private string _smallIconName;
	private string _largeIconName;
	private int _order;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="Campaign"/> class.
	/// </summary>
	/// <param name="name">Campaign name.</param>
	/// <param name="shortDescription">Campaign short description.</param>
	/// <param name="completeDescription">Campaign complete description.</param>
	/// <param name="smallIconName">Campaign icon used in Galaxy Map Lists (Sprite Name ]).</param>
	/// <param name="largeIconName">Campaign icon used in Galaxy Map (Sprite Name ]).</param>
	/// <param name="order">Campaign order.</param>
	public Campaign(string name, string shortDescription, string completeDescription, string smallIconName, string largeIconName, int order)
	{
		_name = name;
		_shortDescription = shortDescription;
		_completeDescription = completeDescription;
		_smallIconName = smallIconName;
		_largeIconName = largeIconName;
		_order = order;
	}
	
	/// <summary>
	/// Read-only accessors; the class exposes no way to change a campaign after construction.
	/// </summary>
	public string Name {get{return _name;}}
	public string ShortDescription {get{return _shortDescription;}}
	public string CompleteDescription {get{return _completeDescription;}}
	public string SmallIconName {get{return _smallIconName;}}
	public string LargeIconName {get{return _largeIconName;}}
	public int Order {get{return _order;}}
}
