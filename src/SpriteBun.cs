/*
 * Runs one board tile as a per-frame state machine keyed on its Status. Update sends each status
 * to an OnBun handler. Handlers that move or remove the tile set an in-between status and start an
 * iTween move or scale, and the tween's completion callback sets the next status for Update to act
 * on, usually ending at Yes. Each Type change is written through to BunTableController's grid
 * cell, and SetBunImage rebuilds the sprite from Type. Status changes keep the shared
 * LoadingController.runningBunCount up to date, and touches reach the board through OnBunTouched.
 */
using UnityEngine;
using System.Collections;

public class SpriteBun : MonoBehaviour {

	// Bun Info
	tk2dSprite bunSprite;
	tk2dSprite cornerSprite;

   //在棋盘上的位置(行列数)
	int col = -1;
	int row = -1;
	
	int counter = 0;
	/// <summary>
	/// Taken from LoadingController.gameSize when the component is created. Index reads its
	/// columns.
	/// </summary>
	public GameSizeItem curSize = LoadingController.gameSize;

	/// <summary>
	/// Destination read by OnBunReborn, OnBunFall and OnBunLeft when they start their tweens.
	/// </summary>
	Vector3 targetPosition = new Vector3 (0.0f,0.0f,0.0f);
    /// <summary>
    /// This initial value is assigned to the field directly, so the grid cell is not told about it
    /// until Type is set.
    /// </summary>
    TypeSet type = new TypeSet (BunEffect.Bun, BunType.Empty, BunAction.Move,0);
    BunStatus bunStatus = BunStatus.Born;
	
	bool isDragMode = false;

	//列
	public int Col {
		set{
		  col = value;
		}	
		get{
		  return col;
		}
	}
	
	//行
	public int Row {
		set{
		  row = value;
		}	
		get{
		  return row;
		}
	}
	
	public tk2dSprite BunSprite {
		set {
			bunSprite = value;
		}
		get {
			return bunSprite;
		}
	}
	
	public Vector3 TargetPosition {
		set {
			targetPosition = value;
		}
		get {
			return targetPosition;
		}
	}
	
    public TypeSet Type
    {
        set
        {
            type = value;
            // Pushes the new type to the grid cell at (col, row). Col and Row both start at -1, so
            // they need to be set before Type.
            BunTableController.Instance.SetGridCellType(col, row, type);

        }
        get
        {
        return type;
        }
    }
	
	public BunStatus Status {
		get {
			return bunStatus;
			
		}
		// Keeps LoadingController.runningBunCount equal to the number of tiles that are busy.
		// Leaving Yes adds one, and entering Yes subtracts one unless the tile comes from Born or
		// Yes. A newborn tile therefore reaching Yes changes nothing.
		set {
			 BunStatus oldstatus=this.Status;
			 bunStatus=value;
			 if(oldstatus==BunStatus.Yes&&value!=BunStatus.Yes){
				LoadingController.runningBunCount++;
			 }
			 if(oldstatus!=BunStatus.Born&&oldstatus!=BunStatus.Yes&&value==BunStatus.Yes){
				LoadingController.runningBunCount--;
			 }
		}
	}
	
	public tk2dSprite CornerSprite {
		get {
			return cornerSprite;
		}
		set {
			cornerSprite = value;
		}
	}
	
	public int Counter {
		get {
			return counter;
		}
		set {
			counter = value;
		}
	}
	
	public int Index {
		get {
			// Row-major position: with 8 columns, col 3 and row 2 give 3 + 2*8 = 19.
			return col + row*curSize.columns;
		}
	}
	
	public void Log(string Name){
		Debug.Log (Name+"Bun:[" + col + "," + row+ "],Status:" + Status.ToString () + ",Type:" + Type.Set.ToString () + ",Effect:" + Type.Effect.ToString () + ",Action:" + Type.Action.ToString () + ",Count:" + Type.Count.ToString () + 
			",Pos:"+transform.position.x + "," + transform.position.y + "," + transform.position.z +
			",TargetPos:" + TargetPosition.x+"," + TargetPosition.y + "," + TargetPosition.z); 
	}

	void Awake () {
	}
	
	// Use this for initialization
	void Start () {		
        //Init the collider
        if (collider == null)
        {
            // Only added when the object has no collider. The x extent is multiplied by 140 and
            // copied to y, which makes the touch area square in x and y, and the z extent is fixed
            // at 10.
            BoxCollider box= gameObject.AddComponent<BoxCollider>();
            Vector3 scale = box.extents;
			scale.x*=140;//增加点击区域

            scale.y = scale.x;
            scale.z = 10;
            box.extents = scale;
        }
		
	}
	
	// Update is called once per frame
	void Update () {

		// Statuses with no case here, such as Reborning and Dieing, do nothing per frame; the tile
		// waits for a tween callback to move it on. Handlers that leave the status unchanged, like
		// OnBunEmpty, run again on every frame.
		switch (Status) {
		case BunStatus.Unlock:
			OnBunCageUnlock ();
			break;
		case BunStatus.Skin:
			OnBunGuidSkin ();
			break;
		case BunStatus.Decrease:
			OnBunCounterDecrease ();
			break;
        case BunStatus.Bug:
            OnBunBug();
            break;
		case BunStatus.Empty:
			OnBunEmpty ();
			break;
		case BunStatus.Yes:
			OnBunYes ();
			break;
		case BunStatus.Born:
			OnBunBorn ();
			break;
		case BunStatus.Reborn:
			OnBunReborn ();
			break;
		case BunStatus.Reborned:
			OnBunReborned ();
			break;
		case BunStatus.Die:
			OnBunDie ();
			break;
		case BunStatus.Died:
			OnBunDied ();
			break;
		case BunStatus.Fall:
			OnBunFall ();
			break;
		case BunStatus.Falling:
			OnBunFalling ();
			break;
		case BunStatus.Falled:
			OnBunFalled ();
			break;
		case BunStatus.Left:
			OnBunLeft ();
			break;
		case BunStatus.Lefting:
			OnBunLefting ();
			break;
		case BunStatus.Lefed:
			OnBunLefted ();
			break;

		default:
			break;
		}
		
	}
	
	public void OnBunTouched (Hashtable ht) {
		// Touches on rows with an index smaller than LoadingController.curRowIndex are ignored.
		if(Row < LoadingController.curRowIndex){
			return;
		}
		// This debounce is shared by all tiles. A touch within 0.1 s of the last accepted one is
		// dropped, and an accepted touch restarts the window.
		if (Time.time - LoadingController.durationGameTime < 0.1) {
			return;
		}
		
		LoadingController.durationGameTime = Time.time;
		
		if (LoadingController.gameStatus.playStatus == PlayStatus.Play) {
			// Only a settled plain tile (status Yes, effect Bun) during play is passed to
			// OnBunHit. Other accepted touches still update the debounce time and lastMoveTime.
			if (Status == BunStatus.Yes) {
				switch(Type.Effect)
				{
				case BunEffect.Bun:
					BunTableController.Instance.OnBunHit (this);
					break;
				}
				
			}
		}
		// Reset to 0 on each accepted touch. OnBunFalled compares it with 0.2 to decide whether to
		// play the landing.
		LoadingController.lastMoveTime = 0;
		
	}
	
	public void PushEffectAction(){
		// Puts the game into Waiting and turns this tile into an empty one with status Died, so
		// the next Update runs OnBunDied and brings it back to Yes.
		LoadingController.gameStatus.playStatus = PlayStatus.Waiting;
		int _currow = LoadingController.curRowIndex;
		LoadingController.bunNormalScale = transform.localScale;
		Type = new TypeSet(BunEffect.Bun,BunType.Empty,BunAction.Move,Type.Count);
		Status = BunStatus.Died;
		SetBunImage();
		//send right leave
		GridCell mCell=BunTableController.Instance.GetGridCellByXY(0,Row);
		GridCell mOppoCell=BunTableController.Instance.GetGridCellByXY(7,Row);
		Vector3 mRaw=mCell.Bun.transform.position;
		Vector3 mOppoRaw=mOppoCell.Bun.transform.position;
		mRaw=new Vector3(mRaw.x-20,mRaw.y-20,mRaw.z);
		mOppoRaw=new Vector3(mOppoRaw.x-20,mOppoRaw.y-20,mOppoRaw.z);
		
		float mPos1=BunTableController.Instance.GetGridCellByXY(0,_currow).Bun.transform.position.x;
		float mPos2=BunTableController.Instance.GetGridCellByXY(1,_currow).Bun.transform.position.x;
		// This is half the x gap between columns 0 and 1 of the current row. For example, columns
		// at x 100 and 140 give 20, so the second ball's start is shifted by (20, 20, -5).
		float mPos=Mathf.Abs((mPos1-mPos2)/2);
		Vector3 mRaw2=new Vector3(mPos,mPos,-5);
		Vector3 mScale=new Vector3(20,20,20);

		GameObject mObj1=Resources.Load("mask ball 17") as GameObject;
		GameObject _go1=(GameObject)Instantiate(mObj1);
		_go1.transform.position=mRaw;
		_go1.transform.localScale=mScale;
		
		_go1.SetActive(true);
		
		BunTableController.Instance.DoPushEffectFromLeft(_go1,mOppoRaw,Col,Row);
	
		//send left leave
		GridCell _cell=BunTableController.Instance.GetGridCellByXY(7,Row-1);
		
		GridCell _Twocell=BunTableController.Instance.GetGridCellByXY(0,Row-1);
		
		// The second ball is only sent when the grid returns a cell at column 7 of row Row - 1.
		if(_cell!=null){
			
		Vector3 _transLeft=_cell.Bun.transform.position;
		Vector3 _transRight=_Twocell.Bun.transform.position;
		// The ball starts 20 right of and 20 below column 7, and it heads for the same offset at
		// column 0 of that row.
		_transLeft=new Vector3(_transLeft.x+20,_transLeft.y-20,mRaw.z);
		_transRight=new Vector3(_transRight.x+20,_transRight.y-20,mOppoRaw.z);
		GameObject mObj2=Resources.Load("mask ball 17") as GameObject;
		GameObject _go2=(GameObject)Instantiate(mObj2);
		_go2.transform.position=_transLeft;
		_go2.transform.position+=mRaw2;
		_go2.transform.localScale=mScale;
		
		_go2.SetActive(true);
		
		// Row handed to DoPushEffectFromRight: Row - 1 when that is 0 or more, otherwise Row + 1,
		// so Row 0 gives 1.
		int _targetTwo=Row;
		if(_targetTwo-1>=0){
			_targetTwo--;
		}else{
			_targetTwo++;
		}
		StartCoroutine(BunTableController.Instance.DoPushEffectFromRight(_go2,_transRight,Col,_targetTwo));
		}
	}
	
	public void OnBunBorn(){
		SetBunImage();
		Status = BunStatus.Yes;
	}
	
	public void OnBunReborn(){
		
		// Restores the normal scale, then picks a random plain type from 1 to 5, since
		// Random.Range excludes its int upper bound. The tile then slides to targetPosition; the
		// callback sets Reborned, and the next Update sets Yes.
		transform.localScale=BunTableController.normalScaleVector3;
		
		int rType = Random.Range(1,6);
		if(rType>6)
		{
			rType=6;
		}
		
		Type = new TypeSet(BunEffect.Bun, (BunType)rType , BunAction.Move,0);
		SetBunImage();
		Status = BunStatus.Reborning;
		MoveToPosition(this, targetPosition, BunStatus.Reborn,iTween.EaseType.linear,0.2f,0);	
	}
	
	public void OnBunReborned(){
		Status = BunStatus.Yes;
		
	}
	
	public void OnBunEmpty(){
		if(LoadingController.gameStatus.playStatus == PlayStatus.Loading){
			// While loading, empty tiles shrink to near zero. The status stays Empty, so this runs
			// on every frame.
			transform.localScale=new Vector3(0.0001f,0.0001f,0.0001f);
		}
		SetBunImage();
	}

    public void OnBunBug()
    {
        // Turns the tile into a locked Bug tile with no counter and settles it at Yes.
        Type = new TypeSet(BunEffect.Bug, BunType.Other, BunAction.Locked,0);
        SetBunImage();
        Status = BunStatus.Yes;
    
    }
	
	public void OnBunYes(){
	}
	
	public void OnBunCageUnlock()	{
		if(Type.Effect == BunEffect.Cage || Type.Effect == BunEffect.Wood)
		{
			// The snow explosion sits at the tile's position moved by -7 on z (-2, then -5) and
			// has scale 4.
			Vector3 explosionOffset=new Vector3(0,0,-2);
			Vector3 explosionScale=transform.localScale;

			explosionOffset+=new Vector3(0,0,-5);
			explosionScale=new Vector3(4,4,4);

			string effectName = "Explosion_Snow";

			GameObject explosionPrefabOrigin = Resources.Load(effectName) as GameObject;
			GameObject explosionPrefabCome = (GameObject)Instantiate(explosionPrefabOrigin);
			explosionPrefabCome.transform.position = transform.position;
			explosionPrefabCome.transform.position+=explosionOffset;
			explosionPrefabCome.transform.localScale =explosionScale;
			explosionPrefabCome.SetActive(true);
			
			// Count is the number of hits left. With 3, the tile becomes 2 and stays. At 1, the
			// Cage or Wood game target is credited by one and the tile becomes a plain Bun that
			// keeps its Set, with count 0.
			if(Type.Count > 1)
			{
				Type = new TypeSet(Type.Effect, Type.Set,BunAction.Move, Type.Count - 1);
				Status = BunStatus.Yes;
			}
			else
			{
				if(Type.Effect == BunEffect.Cage)
				{
					BunTableController.Instance.SetGameTarget(BunEffect.Cage,BunType.Other,1);
				}

				if(Type.Effect == BunEffect.Wood)
				{
					BunTableController.Instance.SetGameTarget(BunEffect.Wood,BunType.Other,1);
				}
				
				Type = new TypeSet(BunEffect.Bun, Type.Set,BunAction.Move,0);
				Status = BunStatus.Yes;
			}
			
			SetBunImage();
		}
	}
	
	public void OnBunCounterDecrease()
	{
		if(Type.Effect == BunEffect.Counter)
		{
			
			Vector3 explosionOffset=new Vector3(0,0,-2);
			Vector3 explosionScale=transform.localScale;
			
			explosionOffset+=new Vector3(0,0,-5);
			explosionScale=new Vector3(4,4,4);
			
			string effectName = "Explosion_Snow";
			
			GameObject explosionPrefabOrigin = Resources.Load(effectName) as GameObject;
			GameObject explosionPrefabCome = (GameObject)Instantiate(explosionPrefabOrigin);
			explosionPrefabCome.transform.position = transform.position;
			explosionPrefabCome.transform.position+=explosionOffset;
			explosionPrefabCome.transform.localScale =explosionScale;
			explosionPrefabCome.SetActive(true);
		
			// The count is not changed here. A positive count rebuilds the same Type and returns
			// to Yes; zero or less starts removal through Dieing.
			if(Type.Count > 0)
			{
				Type = new TypeSet(Type.Effect, Type.Set, BunAction.Move,Type.Count);
				Status = BunStatus.Yes;
				SetBunImage();
					
			}
			else
			{
					
				Status = BunStatus.Dieing;
				AniDestroyBun(this,0.0001f,Const.TimeByRemoveBun);
			}
				
		}
		
	}
	
	public void OnBunGuidSkin()
	{
		// Only locked Grass or Guid tiles react. A count above 1 drops by one and the tile stays
		// locked; at 1 or less, the tile is removed. Any other tile keeps the Skin status.
		if(Type.Action == BunAction.Locked)
		{
			if(Type.Effect == BunEffect.Grass || Type.Effect == BunEffect.Guid)
			{
				if(Type.Count > 1)
				{
					Type = new TypeSet(Type.Effect, Type.Set,BunAction.Locked, Type.Count - 1);
					SetBunImage();
					Status = BunStatus.Yes;
					
				}
				else
				{
					Status = BunStatus.Dieing;
					AniDestroyBun(this,0.0001f,Const.TimeByRemoveBun);
				}
				
			}
		}
		
		
	}
	
	public void OnBunDie(){
		// Dieing has no Update case, so the tile waits until AniDestroyBunCompleted sets Died.
		Status = BunStatus.Dieing;
		AniDestroyBun (this, 0.0001f, Const.TimeByRemoveBun);
	}
	
	public void OnBunDied(){
		// A removed tile is reset in place to an empty plain tile and settles at Yes.
		Type = new TypeSet(BunEffect.Bun, BunType.Empty,BunAction.Move,0);
		Status = BunStatus.Yes;
		SetBunImage();
	}
	
	public void OnBunFall(){
			// Falling keeps Update from restarting the tween. The fall's callback sets Falled.
			Status = BunStatus.Falling;
			FallToPosition(this, TargetPosition, BunStatus.Fall,iTween.EaseType.linear,0.2f);	
	}
	
	public void OnBunFalling(){
	}
	
	public void OnBunFalled(){
		Status = BunStatus.Yes;
			// Plays the landing only when LoadingController.lastMoveTime is at least 0.2. Setting
			// it to -1 keeps later landings silent until lastMoveTime reaches 0.2 again.
			if(LoadingController.lastMoveTime >= 0.2f){
				BunTableController.Instance.PlayPopLanding();
				LoadingController.lastMoveTime = -1;
			}
	}
	
	public void OnBunLeft(){
		
		// Lefting holds the tile during a 0.1 s easeInSine move. The callback sets Lefed, and the
		// next Update sets Yes.
		Status = BunStatus.Lefting;
		MoveToPosition(this,TargetPosition,BunStatus.Left,iTween.EaseType.easeInSine,0.1f,0);
	}
	
	public void OnBunLefting(){
	}
	
	public void OnBunLefted(){
		Status = BunStatus.Yes;
	}
    	
	//Attention
    public void FallToPosition(SpriteBun me, Vector3 target, BunStatus status,iTween.EaseType iType,float moveTime)
    {
        Vector3 beginPos = me.transform.position;
        Vector3 endPos = target;
        // The path rises 25 units above the start before dropping to the target. The callback is
        // fixed to OnFallMoveCompleted and is invoked on this object with the moved tile's
        // GameObject.
        Vector3 incPos = new Vector3(0, 25 , 0);
        Vector3[] posArray = new Vector3[] { beginPos, beginPos+incPos, endPos };

        Hashtable ht = new Hashtable();
		ht.Add("Time",moveTime);
        ht.Add("LoopType", iTween.LoopType.none);
        ht.Add("EaseType", iType);
            ht.Add("OnComplete", "OnFallMoveCompleted");
        ht.Add("OnCompleteTarget", gameObject);
        ht.Add("OnCompleteParams", me.gameObject);
        ht.Add("path", posArray);
        iTween.MoveTo(me.gameObject, ht);

    }
    
	public void MoveToPosition(SpriteBun me, Vector3 target, BunStatus status,iTween.EaseType iType,float moveTime,float delayTime)  {
		Vector3 beginPos = me.transform.position;
		Vector3 endPos = target;
		// The middle point is the midpoint, so the path is a straight line. For example, a begin
		// of (0,0,0) and an end of (10,-20,0) give (5,-10,0).
		Vector3[] posArray = new Vector3[] {beginPos, (beginPos + endPos) / 2.0f , endPos};		
		
		Hashtable ht = new Hashtable ();
			
		ht.Add ("Time",moveTime);
		ht.Add ("LoopType", iTween.LoopType.none);
		ht.Add ("EaseType", iType);
		ht.Add ("Delay", delayTime);
		
		// The status picks which handler iTween calls on this object. Statuses without a case use
		// MoveOnCompleted, which sets this tile to Yes.
		switch (status) {
		case BunStatus.Fall:
			ht.Add ("OnComplete", "OnFallMoveCompleted");
			break;
		case BunStatus.Left:
			ht.Add ("OnComplete", "OnLeftMoveCompleted");
			break;
		case BunStatus.Reborn:
			ht.Add ("OnComplete", "OnRebornMoveCompleted");
			break;
		case BunStatus.Yes:
			ht.Add ("OnComplete", "OnLoadingMoveCompleted");
			break;
		default:
			ht.Add ("OnComplete", "MoveOnCompleted");
			break;
		}
		ht.Add ("OnCompleteTarget", gameObject);
		ht.Add ("OnCompleteParams", me.gameObject);
		ht.Add ("path", posArray);
		
		iTween.MoveTo (me.gameObject, ht);
	}
	
	/// <summary>
	/// Used for Yes moves. It plays the landing only for the first tile to finish after a load,
	/// because it clears the shared LoadingController.lastLoadGame.
	/// </summary>
	void OnLoadingMoveCompleted(){
		if(LoadingController.lastLoadGame){
			BunTableController.Instance.PlayPopLanding();
			LoadingController.lastLoadGame = false;
		}
		
		Status = BunStatus.Yes;
	}
	
	/// <summary>
	/// These handlers set the status on the GameObject passed as OnCompleteParams, which is the
	/// moved tile rather than necessarily this one.
	/// </summary>
	void OnRebornMoveCompleted(GameObject go){
		SpriteBun sprite = go.GetComponent<SpriteBun>();
		sprite.Status = BunStatus.Reborned;
	}
	
	void OnFallMoveCompleted(GameObject go){
		SpriteBun sprite = go.GetComponent<SpriteBun>();
		sprite.Status = BunStatus.Falled;
	}
	
	void OnLeftMoveCompleted(GameObject go){
		SpriteBun sprite = go.GetComponent<SpriteBun>();
		sprite.Status = BunStatus.Lefed;
	}
		
	void MoveOnCompleted(GameObject go){
		Status = BunStatus.Yes;
	}
	
	void AniDestroyBun(SpriteBun bun, float scale, float time)	{
		// Saves the tile's scale into the shared LoadingController.bunNormalScale before shrinking
		// it.
		LoadingController.bunNormalScale=bun.transform.localScale;
		if(null==bun)
		{
			return;
		}
		
		Vector3 explosionOffset=new Vector3(0,0,-2);
		Vector3 explosionScale=transform.localScale;
		
		explosionOffset+=new Vector3(0,0,-5);
		
		// The particle uses this tile's current scale and is destroyed after
		// Const.TimeEffectDestroyDelay. No particle is spawned when the board returns none for
		// this tile.
		GameObject explosionPrefabOrigin = BunTableController.Instance.GetParticleByBunType(this);
		if(explosionPrefabOrigin!=null){
		GameObject explosionPrefabCome = (GameObject)Instantiate(explosionPrefabOrigin);
		explosionPrefabCome.transform.position = bun.transform.position;
		explosionPrefabCome.transform.position+=explosionOffset;
		explosionPrefabCome.transform.localScale =explosionScale;
		explosionPrefabCome.SetActive(true);
		Destroy(explosionPrefabCome,Const.TimeEffectDestroyDelay);
		}
		
				
		// Shrinks the tile to the given scale with easeInCubic. AniDestroyBunCompleted then sets
		// Died, and OnBunDied resets the tile.
		Hashtable ht = new Hashtable ();	
		ht.Add ("Time",time);
		ht.Add ("LoopType", iTween.LoopType.none);
		ht.Add ("EaseType", iTween.EaseType.easeInCubic);
		ht.Add ("OnComplete", "AniDestroyBunCompleted");
		ht.Add ("OnCompleteTarget", gameObject);
		ht.Add ("OnCompleteParams", bun.gameObject);
		ht.Add ("Scale", new Vector3 (scale, scale, scale));	
		iTween.ScaleTo (bun.gameObject, ht);
	}
	
	void AniDestroyBunCompleted(GameObject go)
	{
		SpriteBun bun = go.GetComponent<SpriteBun>();
		bun.Status = BunStatus.Died;
	}
	
	
	public void SetBunImage(){
		
		string spriteName = string.Empty;
		
		// Clears the cell's frame highlight before the image is switched.
		BunTableController.Instance.setFrameBackground(Col,Row, false);
		

		// The sprite name is built from Effect, then Action when Set is Other or Set otherwise,
		// then Count when it is above 0, all lowercased. For example, Cage with Set Other, Action
		// Move and Count 2 gives cage_move_2.
		spriteName = Type.Effect.ToString();

		if(Type.Set == BunType.Other){
			spriteName += "_" + Type.Action.ToString();
		}else{
			spriteName += "_" + Type.Set.ToString();
		}
		
		if(Type.Count > 0){
			spriteName += "_" + Type.Count.ToString();
		}
		
		spriteName = spriteName.ToLower();

		if(null == BunSprite){
			BunSprite = gameObject.GetComponent<tk2dSprite>();
		}
		
		if(null != BunSprite){
			BunSprite.SwitchCollectionAndSprite (BunSprite.collection, BunSprite.GetSpriteIdByName (spriteName));
		}
		BunSprite.color=new Color(255,255,255,254);
		
	}
	
	public void setFrameImage(bool isSet){
		
		BunTableController.Instance.setFrameBackground(Col,Row, isSet);
	}
	
	
    public void SetBunFaceImage(string imageName)
    {
        
        // When unassigned, this falls back to the object's own tk2dSprite, the same one
        // SetBunImage uses.
        if (null == CornerSprite)
        {
            CornerSprite = gameObject.GetComponent<tk2dSprite>();
        }
        
        if (null != CornerSprite)
        {
            // An empty name shows bun_empty. A null name hides the sprite through zero alpha and
            // keeps the old sprite id.
            if(imageName != null && imageName.Equals(string.Empty))
            {
                imageName = "bun_empty";
            }
            
            if(imageName == null)
            {
                CornerSprite.color = new Color(255, 255, 255, 0);
            }
            else
            {
                CornerSprite.SwitchCollectionAndSprite(CornerSprite.collection, CornerSprite.GetSpriteIdByName(imageName));
                CornerSprite.color = new Color(255, 255, 255, 254);
            }
        }
    }
	
	
	public void ConsumeToolByEffect(BunEffect effect){
		
		// Consumes one of the matching tool for Bomb, Cross, Colour or Push. Any other effect
		// consumes nothing.
		GameDbo dbo = new GameDbo();
		switch(effect){
		case BunEffect.Bomb:
			dbo.ConsumeTool(GameDbo.KEY_TOOL_BOMB,1);
			break;
		case BunEffect.Cross:
			dbo.ConsumeTool(GameDbo.KEY_TOOL_THUNDER,1);
			break;
		case BunEffect.Colour:
			dbo.ConsumeTool(GameDbo.KEY_TOOL_BALLOON,1);
			break;
		case BunEffect.Push:
			dbo.ConsumeTool(GameDbo.KEY_TOOL_BULLDOZER,1);
			break;
		}
	}

	public void SelectFace(){
		string spriteName = string.Empty;

		spriteName = Type.Effect.ToString();
		if(Type.Set == BunType.Other){
			spriteName += "_" + Type.Action.ToString();
		}else{
			spriteName += "_" + Type.Set.ToString();
		}

		if(Type.Count > 0){
			spriteName += "_" + Type.Count.ToString();
		}

		// Uses the same name rule as SetBunImage plus _select, so a locked Bug tile with count 0
		// gives bug_locked_select.
		spriteName += "_select";

		if(null == BunSprite){
			BunSprite = gameObject.GetComponent<tk2dSprite>();
		}
		
		if(null != BunSprite){
			BunSprite.SwitchCollectionAndSprite (BunSprite.collection, BunSprite.GetSpriteIdByName (spriteName.ToLower()));
		}
		BunSprite.color = new Color(255, 255, 255, 254);
	}
	
}
