/*
 * On Awake, assigns a right-to-left string to an RtlText component and logs its text, its BaseText
 * and the RtlFix result, so the three forms can be compared.
 */
using UnityEngine;
using UPersian.Components;
using UPersian.Utils;

public class UPersianTextExample : MonoBehaviour 
{
	[SerializeField] private RtlText upText;

	private void Awake()
	{
		upText.text = "سلام بدون نیاز به تغییر متن!";
		print(upText.text);
		print(upText.BaseText);
		print(UPersianUtils.RtlFix(upText.BaseText));
	}	
}
