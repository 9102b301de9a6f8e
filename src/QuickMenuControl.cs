/*
 * Routes a quick-menu button by the digit that ends its name. 2 to 5 open RedirectManager's panel,
 * above 5 moves to modi_6, and 0 or 1 pass the digit plus one to MoveScene, so a name ending in 1
 * passes 2. Time scale is restored to 1 first.
 */
using UnityEngine;

public class QuickMenuControl : MonoBehaviour
{
	private string name;
	private string num;
	
	private UISprite sprite;
	private UIButton button;
	private BoxCollider col;
	
	private void Start()
	{
		sprite = this.GetComponent<UISprite>();
		button = this.GetComponent<UIButton>();
		col = this.GetComponent<BoxCollider>();
		
		num = (Application.loadedLevel - 1).ToString();
		
		name = this.gameObject.name.Substring(this.gameObject.name.Length - 1, 1);
	}
	
	public void move()
	{
		Time.timeScale = 1;
		
		if ( (int.Parse(name) > 1) && (int.Parse(name) < 6) )
		{
			RedirectManager.instance.OpenPanel ();
		}
		else if ( int.Parse(name) > 5 )
		{
			GlobalMethod.instance.MoveScene ( "modi_6" );
		}
		else
		{
			GlobalMethod.instance.MoveScene ( (int.Parse (name) + 1) );
		}
	}
}
