using LanmeLia.Views.Benefits;

namespace LanmeLia.Data;

/// <summary>
/// A benefit card product of the signed-in user, with the categories it covers.
/// </summary>
public class MyBenefitsModel
{
	public string Id { get; set; }
	public string Name { get; set; }
	public string Description { get; set; }
	public List<CategoryDescription> Categories { get; set; } = new();
}
