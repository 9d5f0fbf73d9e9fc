/*
 * Menu entry built on GeneralMenuOption, made either from an icon, text and command, or from an
 * EMenuItem tag with no command.
 */
using LanmeLia.Models;

namespace LanmeLia.Views.Home.Menu
{
    public class MenuItem : GeneralMenuOption
    {
        public MenuItem(string icon, string text, Command command) : base(icon, text, command)
        {
        }

        /// <summary>
        /// Passes null as the command; name becomes the base text, and Text is set to it again.
        /// </summary>
        public MenuItem(EMenuItem tag, string name, string icon) : base(icon, name, null)
        {
            this.Tag = tag;
            this.Text = name;
        }

        public EMenuItem Tag { get; set; }
        public bool IsImage { get; set; }
    }
}
