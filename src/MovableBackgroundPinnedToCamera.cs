using UnityEngine;

public class MovableBackgroundPinnedToCamera : MonoBehaviour {  
  
  //first for assigning the sky texture
  public SpriteRenderer skyObj;

  //this is for the moving object - the one we're gonna follow
  public Transform movableObject;

  //these are the scales for the texture - play around with the values 
  public float xScale;
  public float yScale;

  //sprite renderer
  private MeshRenderer spriteRend;

  //this is for testing to change the color of the sky texture
  public Color textureColor = Color.white;

  //start the sky replacement from this y
  public float replacementStartY = 6.4f;

  void Awake(){

    //get the sprite renderer for this texture
    spriteRend = GetComponent<MeshRenderer>();

  }  

  void Start(){
  	// Running LateUpdate in Start makes the first frame already show the right offset and
  	// visibility.
  	LateUpdate();
  }

  /// <summary>
  /// At or above replacementStartY the renderer is hidden and the offset is left alone. Below it,
  /// the offset is position times scale, e.g. x = 10 with xScale 0.05 gives 0.5. Accessing
  /// .material gives this renderer its own material instance.
  /// </summary>
  void LateUpdate() {  

  	if(movableObject.position.y >= replacementStartY) {
  		if(spriteRend.enabled) {
  			spriteRend.enabled = false;
  		}
  		return;
  	} else {
  		if(!spriteRend.enabled) {
  			spriteRend.enabled = true;
  		}
  	}

    //this is for the x offset of the texture
    float x = movableObject.transform.position.x * xScale;

    //this is for the y offset
    float y = movableObject.transform.position.y * yScale;

    //set these two offsets to texture offset
    spriteRend.material.SetTextureOffset("_MainTex",new Vector2(x,y));

    //and set the color
    spriteRend.material.color = textureColor;

  }  

}
