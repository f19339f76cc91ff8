/*
 * Covers the view with four copies of a background laid out as a two-by-two grid. The grid shifts
 * by one tile size whenever the target leaves it, and it is held below maxTop. Start clones
 * backgroundObject four times and hides the original. Each LateUpdate copies the tile positions
 * into vectors, then applies the vertical shift, the horizontal shift and the top clamp, and
 * writes the vectors back. forceRepositioning rebuilds the grid around a given position and then
 * runs the same pass.
 */
using UnityEngine;

public class MovableGround : MonoBehaviour {
	public Vector2 objectSize;
	
	public GameObject backgroundObject;
	
	public Transform movableObjectPos;
	
	public float maxTop;
	
	private GameObject leftTop;
	private GameObject rightTop;
	private GameObject rightBottom;
	private GameObject leftBottom;
	
	private bool isMaxTop = false;
	
	private Vector3 ltVec;
	private Vector3 rtVec;
	private Vector3 lbVec;
	private Vector3 rbVec;
	
	void Start () {
		// If anything in the player lookup throws, the empty catch keeps this default row height
		// of 10.
		float y = 10f;
		try {
			Player player = InGameController.getPlayer();
			backgroundObject.transform.position = new Vector3(player.getPlayerPosX(), player.getPlayerPosY(), this.transform.position.z);
			y = player.getPlayerPosY();
		} catch {}
		
		// The layout is leftTop at (0, y), rightTop at (size.x, y), rightBottom at (size.x, y -
		// size.y) and leftBottom at (0, y - size.y).
		for(int i = 0; i < 4; ++ i) {
			GameObject go = Object.Instantiate(backgroundObject);
			go.transform.localScale = backgroundObject.transform.localScale;
			if(i == 0) {
				go.transform.position = new Vector3(0, y, backgroundObject.transform.position.z);
				leftTop = go;
			} else if (i == 1) {
				go.transform.position = new Vector3(objectSize.x, y, backgroundObject.transform.position.z);
				rightTop = go;
			} else if (i == 2) {
				go.transform.position = new Vector3(objectSize.x, y - objectSize.y, backgroundObject.transform.position.z);
				rightBottom = go;
			} else if (i == 3) {
				go.transform.position = new Vector3(0, y - objectSize.y, backgroundObject.transform.position.z);
				this.leftBottom = go;
			}
			
			// The clones are parented to this object, and their positions stay in world space.
			go.transform.SetParent(this.gameObject.transform);

			go.SetActive(true);
		}
		// Only the clones stay visible; the original serves as the template and as the z reference
		// in forceRepositioning.
		backgroundObject.SetActive(false);
		this.moveUpDown();
	}

	public void forceRepositioning(Vector2 newPlayerPosition) {
		
		// For a player at (50,30) and a tile size of (20,16), the top row is placed at y 22 with x
		// 40 and 60, and the bottom row at y 6.
		float y = newPlayerPosition.y - objectSize.y / 2;
		float x = newPlayerPosition.x - objectSize.x / 2;

		this.leftTop.transform.position = new Vector3(x, y, backgroundObject.transform.position.z);
		this.rightTop.transform.position = new Vector3(x + objectSize.x, y, backgroundObject.transform.position.z);
		this.rightBottom.transform.position = new Vector3(x + objectSize.x, y - objectSize.y, backgroundObject.transform.position.z);
		this.leftBottom.transform.position = new Vector3(x, y - objectSize.y, backgroundObject.transform.position.z);

		// The per-frame pass then shifts the grid again if the target still lies outside it.
		LateUpdate();
	}
	
	private void moveUpDown() {
		if(this.isMaxTop) {
			return;
		}
		
		// When the target is above the top row, the bottom row moves up to the top row's height
		// and the top row moves one tile higher.
		if(movableObjectPos.position.y > this.leftTop.transform.position.y) {
			this.lbVec.y = this.leftTop.transform.position.y;
			this.ltVec.y = this.leftTop.transform.position.y + objectSize.y;
			this.rbVec.y = this.rightBottom.transform.position.y + objectSize.y;
			this.rtVec.y = this.rightTop.transform.position.y + objectSize.y;
		} else if(movableObjectPos.position.y < this.leftBottom.transform.position.y) {
			this.lbVec.y = this.leftBottom.transform.position.y - objectSize.y;
			this.ltVec.y = this.leftBottom.transform.position.y;
			this.rbVec.y = this.rightBottom.transform.position.y - objectSize.y;
			this.rtVec.y = this.rightTop.transform.position.y - objectSize.y;
		}
	}
	
	private void moveLeftRight() {
		// This works the same as the vertical shift, using rightTop and leftTop x as the edges,
		// and all four tiles move together.
		if(movableObjectPos.position.x > this.rightTop.transform.position.x) {
			this.lbVec.x = this.leftBottom.transform.position.x + objectSize.x;
			this.ltVec.x = this.leftTop.transform.position.x + objectSize.x;
			this.rbVec.x = this.rightBottom.transform.position.x + objectSize.x;
			this.rtVec.x = this.rightTop.transform.position.x + objectSize.x;
		} else if (movableObjectPos.position.x < this.leftTop.transform.position.x) {
			this.lbVec.x = this.leftBottom.transform.position.x - objectSize.x;
			this.ltVec.x = this.leftTop.transform.position.x - objectSize.x;
			this.rbVec.x = this.rightBottom.transform.position.x - objectSize.x;
			this.rtVec.x = this.rightTop.transform.position.x - objectSize.x;
		}
	}
	
	private void checkMaxTop() {
		// The clamp takes effect when either row would reach maxTop. With a tile height of 16 and
		// maxTop 100, a top row at 93 gives 93 + 8 = 101, so the top row is set to 92 and the
		// bottom row to 76.
		if(this.ltVec.y + objectSize.y * 0.5f >= this.maxTop || this.lbVec.y + objectSize.y + (objectSize.y * 0.5f) >= this.maxTop) {
			this.isMaxTop = true;
			
			this.ltVec.y = this.maxTop - objectSize.y * 0.5f;
			this.rtVec.y = this.maxTop - objectSize.y * 0.5f;
			this.lbVec.y = this.ltVec.y - objectSize.y;
			this.rbVec.y = this.rtVec.y - objectSize.y;
		}
	}
	
	// Update is called once per frame
	void LateUpdate () {
		// The tiles are built on demand if they do not exist yet.
		if(this.leftBottom == null) {
			this.Start();
		}
		
		// The flag is cleared each frame, so the clamp is worked out again from the current
		// positions.
		this.isMaxTop = false;
		
		// The changes are made on copies, so every shift reads the positions as they were at the
		// start of this frame.
		this.lbVec = this.leftBottom.transform.position;
		this.ltVec = this.leftTop.transform.position;
		this.rbVec = this.rightBottom.transform.position;
		this.rtVec = this.rightTop.transform.position;
		
		this.moveUpDown();
		this.moveLeftRight();
		
		this.checkMaxTop();

		this.leftBottom.transform.position = this.lbVec;
		this.rightBottom.transform.position = this.rbVec;
		this.leftTop.transform.position = this.ltVec;
		this.rightTop.transform.position = this.rtVec;
	}
}
