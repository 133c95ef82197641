/*
 * Shows a sprite briefly. It stays fully transparent until sleepTime counts down, then turns
 * opaque white and holds for lagTime (0.5 s). After that it loses 0.1 alpha per frame (about ten
 * frames) and then destroys itself.
 */
using UnityEngine;

public class UI_StartleUpdate : MonoBehaviour {

	UISprite sprite;
	bool isShow;

	public float sleepTime;		//多久后开始显示

	private float lagTime = 0.5f;
	
	private void Awake(){
		sprite = this.GetComponent<UISprite >();
		sprite.color = new Color(1f,1f,1f,0f);
		isShow = false;
		
		
	}
	
	private void Start(){
		
		
	}
	
	
	private void Update () {
		if(sprite == null){
			return;
		}
		if(!isShow){
			if(sleepTime >0){
				sleepTime -= Time.deltaTime;
			}else{
				sprite.color = Color.white;
				isShow = true;
			}
		}else{
			if(sprite.color.a > 0){
				if(lagTime > 0){
					lagTime -=Time.deltaTime;	
					return;
				}
				float alph = sprite.color.a;
				alph -=0.1f;
				sprite.color = new Color(1,1,1,alph);
			}else{
				// Takes the parent with it when this is the parent's last child.
				if(this.transform.parent.childCount == 1){
					Destroy(this.transform.parent.gameObject);
				}
				
				Destroy(this.gameObject);
			}
		}
	}
}
