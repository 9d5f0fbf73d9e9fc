/*
 * Two plain data holders for employee lists: one pairs User records with count, message and paging
 * numbers, the other with totals and page count.
 */
using System.Collections.Generic;
using LanmeLia.Models;

namespace LanmeLia.Views.Team;

public class EmployeeListSearch
{
    public List<User> list { get; set; }
    public int count { get; set; }
    public string message { get; set; }
    public int pageNumber { get; set; }
    public int pageQtd { get; set; }
}

public class EmployeeListResponse
{
    public List<User> Users { get; set; }
    public int TotalEmployee { get; set; }
    public int Total { get; set; }
    public int TotalPages { get; set; }
}
