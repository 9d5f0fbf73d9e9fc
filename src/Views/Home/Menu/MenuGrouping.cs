/*
 * Holds a display name alongside a list of menu items, which the constructor copies from the given
 * list.
 */
using System.Collections.Generic;

#nullable disable

namespace LanmeLia.Views.Home.Menu
{
    public class MenuGrouping : List<MenuItem>
    {
        public MenuGrouping(string name, List<MenuItem> items) : base(items)
        {
            Name = name;
        }

        public string Name { get; set; }
    }
}
