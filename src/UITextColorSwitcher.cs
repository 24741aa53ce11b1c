/*
 * Applies colors from the ColorSwicher base to a Text. When changeOutLineColor is set and an
 * Outline exists, the outline gets the inverted RGB and keeps its own alpha.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof (Text))]
public class UITextColorSwitcher : ColorSwicher
{
	public bool changeOutLineColor = false;
	Text my_ui_text_;
	Outline my_out_line_;
	
	protected override void SetColor(Color color)
	{
		my_ui_text_.color = color;
		
		if(changeOutLineColor && my_out_line_ != null)
		{
			my_out_line_.effectColor = new Color(1.0f-color.r, 1.0f-color.g, 1.0f-color.b, my_out_line_.effectColor.a);
		}
	}
	
	void Start()
	{
		my_ui_text_ = GetComponent<Text>();
		my_out_line_ = GetComponent<Outline>();
	}
}
