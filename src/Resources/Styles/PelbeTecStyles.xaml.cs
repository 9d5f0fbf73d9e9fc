/*
 * Resource dictionary whose styles are loaded from its paired XAML markup.
 */
using Microsoft.Maui.Controls;

namespace LanmeLia.Resources.Styles;

public partial class PelbeTecStyles : ResourceDictionary
{
	public PelbeTecStyles()
	{
		InitializeComponent();
	}
}
