/*
 * Holds one employee search hit as a name, string id and integer code.
 */
namespace LanmeLia.Views.Team;

public class EmployeeSearchResult
{
    public string name { get; set; }
    public string id { get; set; }
    public int code { get; set; }
}
