/*
 * Inspector attribute storing a group name and a foldEverything flag, which defaults to false.
 */
using UnityEngine;

public class FoldoutAttribute : PropertyAttribute 
{
	public string name;
	public bool foldEverything;

	public FoldoutAttribute(string name, bool foldEverything = false)
	{
		this.foldEverything = foldEverything;
		this.name = name;
	}
}
