/*
 * Manages one bun icon: its face sprite and colour, its expression sprite, and a number label
 * whose value drives a blinking frame. The children LabelNumber, SpriteFace, SpriteExp and
 * SlicedSpritePanel are looked up by name, and the first three are cached on first use. Setting
 * NumberCount starts the blink when the value reaches 1 and stops it at 0. SetBunType picks
 * sprites from bunType according to imageType.
 */
using UnityEngine;

public class BunIconController : MonoBehaviour
{
		public int numberCount;
		public int bunType;
		public int imageType; //0 for number bun, 1 for shape bun;
		private int expressionType;
		
		protected UISprite spriteFace;
		protected UISprite spriteExpr;
		protected UILabel labelNumber;
	
		private Color baseColorFrame;
		private bool isBlinked = false;
		
		void Awake ()
		{
			
		}
		void Start ()
		{
				isBlinked = false;
		}
        
		// Update is called once per frame
		void Update ()
		{
		}
	
		public int NumberCount
		{
				get{ return numberCount;}
				set { 
						if (null == labelNumber) {							
								GameObject go = gameObject.transform.Find ("LabelNumber").gameObject;
								if (null != go) {
									labelNumber = (UILabel)go.GetComponent ("UILabel");
								}
						}
						// Only the change matters: 2 to 1 starts the blink, 1 to 0 or 3 to 0 stops
						// it, and setting 1 again while at 1 does nothing.
						if ((numberCount != 0) && (value == 0)) {
								StopBlinkFrame ();
						} else if ((numberCount != 1) && (value == 1)) {
								StartBlinkFrame ();
						}
						numberCount = value;
						if (null != labelNumber) {
								labelNumber.text = "" + numberCount;
						}
				}
		}
	
		public bool IsBlink
		{
			get{ return isBlinked;}
		}
	
		public void StopBlinkFrame ()
		{
				// The guard means only a blinking frame gets its colour restored. iTween.Stop
				// halts every tween on this object, not just the blink.
				if (!isBlinked)
						return;
		
				iTween.Stop (gameObject);
				gameObject.transform.Find ("SlicedSpritePanel").GetComponent<UISlicedSprite> ().color = baseColorFrame;
				isBlinked = false;
		}
	
		public void StartBlinkFrame ()
		{
				// The guard keeps baseColorFrame from being overwritten by a mid-blink colour,
				// which would otherwise be the colour restored on stop.
				if (isBlinked)
						return;

				baseColorFrame = gameObject.transform.Find ("SlicedSpritePanel").GetComponent<UISlicedSprite> ().color;
				Color blinkFrom = new Color (1f, 0f, 1f, 1);
				Color blinkTo = new Color (1f, 1f, 1f, 1);				
				// Ping-pongs the frame colour between magenta and white every 0.165 seconds, and
				// iTween sends each value to SetSpriteColor by name.
				iTween.ValueTo (gameObject, iTween.Hash ("Time", 0.165f, "From", blinkFrom, "To", blinkTo, "LoopType", iTween.LoopType.pingPong, "EaseType", iTween.EaseType.linear, "onUpdate", "SetSpriteColor")); 
	
				isBlinked = true;
		}
	
		void SetSpriteColor (Color newColor)
		{
				gameObject.transform.Find ("SlicedSpritePanel").GetComponent<UISlicedSprite> ().color = newColor;
		} 
	
		public void SetBunType (int t)
		{
				if (null == spriteFace) {
						spriteFace = (UISprite)gameObject.transform.Find ("SpriteFace").GetComponent ("UISprite");
				}
				bunType = t;
				if (imageType == 0) {
						// The letter comes from the index: bunType 2 gives 'C', so the sprite is
						// bun-C, and the table below maps 2 to expression 11.
						spriteFace.spriteName = "bun-" + (char)('A' + bunType);
						switch (t) {
						case 0:
								expressionType = 3;
								break;
						case 1:
								expressionType = 6;
								break;
						case 2:
								expressionType = 11;
								break;
						case 3:
								expressionType = 7;
								break;
						case 4:
								expressionType = 4;
								break;
						case 5:
								expressionType = 9;
								break;
						case 6:
								expressionType = 12;
								break;
						case 7:
								expressionType = 10;
								break;
						case 8:
								expressionType = 1;
								break;
						case 9:
						// Any type outside 0 to 8 gets expression 5.
						default:
								expressionType = 5;
								break;
						}
						SetExpressionType (expressionType);

				} else if (imageType == 1) {
						// Shape buns use shapeN and a colour per type, and types above 12 or below
						// 0 fall through to the blue default.
						spriteFace.spriteName = "shape" + t;
						switch (t) {
						    case 0:
							spriteFace.color = new Color (1f, 0.65f, 0f);
							break;
						case 1:
							spriteFace.color = new Color (216f/255f, 0, 255f/255f);
							break;
						case 2:
							spriteFace.color = new Color (0, 0.243f, 255f/255f);
							break;
						case 3:
							spriteFace.color = new Color (0.863f, 0, 0);
							break;
						case 4:
							spriteFace.color = new Color (86/255f, 1f, 0);
							break;
						case 5:
							spriteFace.color = new Color (0, 1f, 1f);
							break;
						case 6:
							spriteFace.color = new Color (1f, 105f/255f, 105f/255f);
							break;
						case 7:
							spriteFace.color = new Color (1f, 0, 110f/255f);
							break;
						case 8:
							spriteFace.color = new Color (1f, 0.9921f, 0.3921f);
							break;
						case 9:
							spriteFace.color = new Color (200f/255f, 1f, 1f);
							break;
						case 10:
							spriteFace.color = new Color (6f/255f, 116.1f/255f, 0);
							break;
						case 11:
							spriteFace.color = new Color (1f, 0.49f, 0);
							break;
						case 12:
						default:
							spriteFace.color = new Color (20f/255f, 20f/255f, 1f);
							break;
						}
				}

		}
	
		public void SetExpressionType (int t)
		{
				if (null == spriteExpr) {
						spriteExpr = (UISprite)gameObject.transform.Find ("SpriteExp").GetComponent ("UISprite");
				}
		// Expression 11 gives 'A'+11, the letter L, so the sprite is expression-L-0.
		spriteExpr.spriteName = "expression-" + (char)('A' + t) + "-0";
	}

}
