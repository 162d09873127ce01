/*
 * Draws one button per material, the first half down the left edge and the rest down the right;
 * clicking a button gives that material to every model.
 */
using UnityEngine;

public class Gui : MonoBehaviour {
	
	public Material[] cubmaps;
	public GameObject[] models;
	
	void OnGUI()
	{
		
		for( int i=0; i< cubmaps.Length/2; i++)
		{
			GUI.color = new Color(1,0.75f,0.5f);
			if( GUI.Button( new Rect(10, 10+i*30, 110, 20), cubmaps[i].name))
			{
				for( int m=0; m< models.Length; m++)
				{
					models[m].renderer.material = cubmaps[i];
				}
			}
		}
		int row=0;
		// With an odd count the right column gets the extra one: 5 materials give 2 left, 3 right.
		for( int i=cubmaps.Length/2; i< cubmaps.Length; i++)
		{
			GUI.color = new Color(1,0.75f,0.5f);
			if( GUI.Button( new Rect(Screen.width-120, 10+row*30, 110, 20), cubmaps[i].name))
			{
				for( int m=0; m< models.Length; m++)
				{
					models[m].renderer.material = cubmaps[i];
				}
			}
			row++;
		}
	}
}
