/*
 * Runs a square building grid in Unity where each slot of `cells` holds a Transform, and an object
 * covering several slots is stored in every slot it covers. Awake either rebuilds the field from
 * PlayerPrefs through Load or lays out locked 5x5 blocks and places a starting layout. Setting
 * CurBlockType picks a prefab and rebuilds mark cubes on every slot where it fits. ClickOnField
 * turns a mouse ray into a slot, and ClickOnCell unlocks, demolishes or builds there, charging
 * through GameResources. After changes, roads and marks are merged into single meshes, and Save
 * and Load store and replay the grid through the same ClickOnCell path.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using System.Collections.Generic;

public class GameField : MonoBehaviour {
	public Transform cellGrass;
	public Transform cellRoad;
	public Transform cellBloc5x5;
	public Transform cellCash;
	public Transform cellFood;
	public Transform cellBear;
	public Transform cellElk;
	public Transform cellFox;
	public Transform cellHyens;
	public Transform cellRabbit;
	public Transform cellRhino;
	public Transform cellTiger;
	public Transform cellWildHog;
	public Transform cellWolf;
	public Transform markOpacityCube;
	/// <summary>
	/// Indexed [x, z] in cell units, and slot (i, j) sits at world (i*cellSize, 0, j*cellSize).
	/// Locked blocks are placed at their centre, two cells past their corner, which BuyCell and
	/// ClickOnCell undo by subtracting 2.
	/// </summary>
	public Transform[,] cells;
	public Transform hungre;
	public Transform noMoney;
	public Transform byObjectPanel;
	public static GameField inst;
	public Transform curActiveBlock;
	/// <summary>
	/// Assigning this field directly skips the CurBlockType setter, so curActiveBlock and the marks
	/// are not updated.
	/// </summary>
	public GameField.blockTypes curBlockType = blockTypes.none;
	Transform combinedMarks;
	Transform combinedGrass;
	Transform combinedRoad;
	/// <summary>
	/// Pinch state: set on the first frame with two touches, and cleared on any frame without
	/// exactly two.
	/// </summary>
	bool doubleTouchStart = false;
	float dobleTouchStartDist = 0.0f;
	float clickStartTime = 0.0f;
	public float cellSize = 5;
	public static float sizeCell { get { return inst.cellSize; } }
	public int fieldSize = 25;
	float costBlock5x5 = 1000.0f;
	/// <summary>
	/// Load turns both flags off so the many replayed ClickOnCell calls skip mesh merging, then
	/// turns them on and merges roads once.
	/// </summary>
	bool enableGenerationMarks = true;
	bool enablCombineRoads = true;
	Vector3 mousePosDownSaved = Vector3.zero;
	/// <summary>
	/// The first ClickOnField call only clears this flag and does nothing else.
	/// </summary>
	bool firstClicOnFied = true;

	void OnDestroy() {
		Save();
	}

	public enum blockTypes 
	{
		none, road, cash, grass, blocked5x5, food, destroyMode,
		bear, elk, fox, hyens, rabbit, rhino, tiger, wildHog, wolf
	}
	/// <summary>
	/// Types with no case here (grass, blocked5x5, destroyMode) leave curActiveBlock null, so
	/// ClickOnCell never builds with them; destroyMode is handled in its own branch there. Marks
	/// are rebuilt before curBlockType changes, which is harmless because
	/// GenerateMarksBySelectedPref reads curActiveBlock, already set above.
	/// </summary>
	public GameField.blockTypes CurBlockType{
		get{
			return curBlockType;
		}
		set{
			curActiveBlock = null;
			switch(value){
				case GameField.blockTypes.road:{
					curActiveBlock = cellRoad;
				}
				break;
				case GameField.blockTypes.cash:{
					curActiveBlock = cellCash;
				}
				break;
				case GameField.blockTypes.food:{
					curActiveBlock = cellFood;

				}
				break;
				case GameField.blockTypes.rabbit:{
					curActiveBlock = cellRabbit;
					
				}
				break;
				case GameField.blockTypes.bear:{
					curActiveBlock = cellBear;
					
				}
				break;
				case GameField.blockTypes.elk:{
					curActiveBlock = cellElk;
					
				}
				break;
				case GameField.blockTypes.fox:{
					curActiveBlock = cellFox;
					
				}
				break;
				case GameField.blockTypes.hyens:{
					curActiveBlock = cellHyens;
					
				}
				break;
				case GameField.blockTypes.rhino:{
					curActiveBlock = cellRhino;
					
				}
				break;
				case GameField.blockTypes.tiger:{
					curActiveBlock = cellTiger;
					
				}
				break;
				case GameField.blockTypes.wildHog:{
					curActiveBlock = cellWildHog;
					
				}
				break;
				case GameField.blockTypes.wolf:{
					curActiveBlock = cellWolf;
					
				}
				break;
				case GameField.blockTypes.none:{
					curActiveBlock = null;
				}
				break;
			}
			GenerateMarksBySelectedPref(curActiveBlock);
			curBlockType = value;
		}
	}
	/// <summary>
	/// Shows the hunger notice and hides it through Invoke by method name two seconds later;
	/// NoMoney does the same for one second.
	/// </summary>
	public void Hungred(){
		hungre.gameObject.SetActive(true);
		Invoke("HungredOff",2.0f);
	}
	void HungredOff(){
		hungre.gameObject.SetActive(false);
	}
	public void NoMoney(){
		noMoney.gameObject.SetActive(true);
		Invoke("NoMoneyOff",1.0f);
	}
	void NoMoneyOff(){
		noMoney.gameObject.SetActive(false);
	}
	/// <summary>
	/// Destroys the previous merged marks, then tries every slot as a footprint's top-left corner
	/// and drops a mark cube wherever the prefab fits. If nothing fits, or no block is selected, no
	/// marks remain. With three fitting slots, three meshes are merged into the first cube and the
	/// other two are hidden, then destroyed.
	/// </summary>
	void GenerateMarksBySelectedPref(Transform selectedPref) {
		if (!enableGenerationMarks) {
			return;
		}
		List<Transform> combinedMarksList = new List<Transform>();
		if(combinedMarks){
			Destroy(combinedMarks.gameObject);
		}
		combinedMarksList.Clear();
		if(curActiveBlock == null){
			return;
		}
		Transform curCell = null;
		for (int i = 0; i < fieldSize; i++) {
			for (int j = 0; j < fieldSize; j++) {
				if(IsPosibleToPlantBlock(i, j,
				                       selectedPref.GetComponent<CellParams>().sizeX, selectedPref.GetComponent<CellParams>().sizeY,
				                       selectedPref.GetComponent<CellParams>().type)){
					
					var pos = new Vector3(i * cellSize, 0, j * cellSize);
					curCell = Instantiate(markOpacityCube, pos, new Quaternion());
					combinedMarksList.Add(curCell);
				}
			}
		}
		if (combinedMarksList.Count == 0) {
			return;
		}
		CombineInstance[] combine = new CombineInstance[combinedMarksList.Count];
		var counter = 0;
		foreach (var mark in combinedMarksList) {
			combine[counter].mesh = mark.GetComponentInChildren<MeshFilter>().mesh;
			// Each entry's matrix bakes its cube's world placement into the vertices, which is why
			// the surviving cube is reset to the origin with unit scale below.
			combine[counter].transform = mark.localToWorldMatrix;
			if(counter>0){
				mark.gameObject.SetActive(false);
			}
			counter++;
		}
		var mesh = new Mesh();
		mesh.CombineMeshes(combine);
		combinedMarksList[0].GetComponentInChildren<MeshFilter>().mesh = mesh;
		combinedMarksList[0].position = Vector3.zero;
		combinedMarksList[0].localScale = Vector3.one;
		combinedMarks = combinedMarksList[0];
		
		foreach (var mark in combinedMarksList) {
			if(!mark.gameObject.activeSelf){
				Destroy(mark.gameObject);
			}
		}
	}
	/// <summary>
	/// Gathers every slot whose type is road, hides those objects, and clones the first one to hold
	/// one merged mesh for all of them. The grid still points at the hidden originals, so type
	/// lookups and Save keep working.
	/// </summary>
	void CombineAllRoad() {
		if(!enablCombineRoads){
			return;
		}
		if(combinedRoad){
			Destroy(combinedRoad.gameObject);
		}
		List<Transform> combinedRoadList = new List<Transform>();
		Transform curCell = null;
		int width = cells.GetLength (0);
		int height = cells.GetLength (1); 
		for (int i = 0; i < width; i++) {
			for (int j = 0; j < height; j++) {
				curCell = cells[i,j];
				if(curCell.GetComponent<CellParams>().type == blockTypes.road){
					combinedRoadList.Add(curCell);
				}
			}
		}
		if (combinedRoadList.Count == 0) {
			return;
		}
		CombineInstance[] combine2 = new CombineInstance[combinedRoadList.Count];
		var counter2 = 0;
		foreach (var road in combinedRoadList) {
			combine2[counter2].mesh = road.GetComponentInChildren<MeshFilter>().mesh;
			// The MeshFilter is on a child, so the child's matrix is used to place each road piece
			// in world space.
			combine2[counter2].transform = road.GetComponentInChildren<MeshFilter>().transform.localToWorldMatrix;
			road.gameObject.SetActive(false);
			counter2++;
		}
		combinedRoad = Instantiate(
			combinedRoadList[0],
			combinedRoadList[0].position,
			combinedRoadList[0].rotation);
		
		var roadMesh = new Mesh();
		roadMesh.CombineMeshes(combine2);
		combinedRoad.GetComponentInChildren<MeshFilter>().mesh = roadMesh;
		// The collider gets the merged mesh too, so raycasts hit the single combined road instead
		// of the hidden pieces.
		combinedRoad.GetComponentInChildren<MeshCollider>().sharedMesh = combinedRoad.GetComponentInChildren<MeshFilter>().mesh;
		combinedRoad.gameObject.SetActive(true);
		combinedRoad.position =  Vector3.zero;
		combinedRoad.localScale = Vector3.one;
		// The merged vertices are already in world space, so the clone and its mesh child are
		// reset to the origin and identity.
		combinedRoad.GetComponentInChildren<MeshFilter>().transform.position =Vector3.zero;
		combinedRoad.GetComponentInChildren<MeshFilter>().transform.localScale =Vector3.one;
		combinedRoad.GetComponentInChildren<MeshFilter>().transform.localEulerAngles =Vector3.zero;
	}
	/// <summary>
	/// Confines the cursor, autosaves every 33 seconds after a 20-second delay, and publishes
	/// `inst` before anything reads sizeCell.
	/// </summary>
	void Awake() {
		Cursor.lockState = CursorLockMode.Confined;
		InvokeRepeating("Save",20.0f,33.0f);
		inst = this;
		cells = new Transform[fieldSize, fieldSize];
		// Any nonzero saved resource counts as a saved game. Only when all three are zero does a
		// new field get built.
		if (PlayerPrefs.GetInt("Money") != 0 || PlayerPrefs.GetInt("Food") != 0 || PlayerPrefs.GetInt("Loyalnost") != 0) {
			Load();
			return;
		}
		// With fieldSize 25 this makes 25 locked blocks. The block for slots 0..4 sits at x =
		// 2*cellSize, its centre, and all 25 of its slots reference it.
		for (int i = 0; i < fieldSize; i += 5) {
			for (int j = 0; j < fieldSize; j += 5) {
				var obj = Instantiate(cellBloc5x5, new Vector3(i * cellSize + 2 * cellSize, 0, j * cellSize + 2 * cellSize), new Quaternion());
				obj.SetParent(transform);
				for (int k = 0; k < 5; k++) {
					for (int l = 0; l < 5; l++) {
						cells[i + k, j + l] = obj;
					}
				}
			}
		}
		// With curBlockType none, this click lands in the locked-block branch. It unlocks the
		// corner block directly when GameResources.inst is still null; otherwise it takes the
		// purchase-panel path.
		ClickOnCell(0, 0);
		CurBlockType = blockTypes.cash;
		// Cash qualifies at (0, 2) because x is on the field border.
		ClickOnCell(0, 2);
		cells[0, 2].GetComponent<CellParams>().BuildingSetComplete();
		
		CurBlockType = blockTypes.road;
		ClickOnCell(1, 2);
		cells[1, 2].GetComponent<CellParams>().BuildingSetComplete();
		
		CurBlockType = blockTypes.road;
		ClickOnCell(2, 2);
		cells[2, 2].GetComponent<CellParams>().BuildingSetComplete();
		
		CurBlockType = blockTypes.road;
		ClickOnCell(3, 2);
		cells[3, 2].GetComponent<CellParams>().BuildingSetComplete();
		
		CurBlockType = blockTypes.road;
		ClickOnCell(4, 2);
		cells[4, 2].GetComponent<CellParams>().BuildingSetComplete();
		
		CurBlockType = blockTypes.food;
		ClickOnCell(4, 0);
		cells[4, 0].GetComponent<CellParams>().BuildingSetComplete();
		
		
		CurBlockType = blockTypes.rabbit;
		ClickOnCell(4, 3);
		cells[4, 3].GetComponent<CellParams>().BuildingSetComplete();
		
		CurBlockType = blockTypes.none;
		// Reached only for a new game; Load sets resources itself.
		GetComponent<GameResources>().Money = 2000;
	}
	
	/// <summary>
	/// Scroll moves the camera along its forward axis. Moving back is allowed only below height 50
	/// and forward only above 20, so the height stays near that band, give or take one step.
	/// </summary>
	void Update() {
		if (Camera.main.transform.position.y < 50) {
			if (Input.mouseScrollDelta.y < 0) {
				Camera.main.transform.position += Camera.main.transform.forward * Input.mouseScrollDelta.y;
			}
		}
		
		if (Camera.main.transform.position.y > 20) {
			if (Input.mouseScrollDelta.y > 0) {
				Camera.main.transform.position += Camera.main.transform.forward * Input.mouseScrollDelta.y;
			}
		}
		if (Input.touchCount == 2) {
			if (doubleTouchStart) {
				// Pinch change is this frame's finger distance divided by 10 minus last frame's;
				// fingers spreading gives a positive value and zooms in.
				var currentMagnitudeDist = (Input.touches[0].position - Input.touches[1].position).magnitude / 10.0f - dobleTouchStartDist;
				if (Camera.main.transform.position.y < 50 && currentMagnitudeDist < 0) {
					Camera.main.transform.position += Camera.main.transform.forward * currentMagnitudeDist;
				}
				
				if (Camera.main.transform.position.y > 20 && currentMagnitudeDist > 0) {
					Camera.main.transform.position += Camera.main.transform.forward * currentMagnitudeDist;
				}
			} 
			dobleTouchStartDist = (Input.touches[0].position - Input.touches[1].position).magnitude / 10.0f;
			doubleTouchStart = true;
			// Returning here means a pinch frame never pans.
			return;
		}else{
			doubleTouchStart = false;	
		}
		
		Vector3 deltaCameraPos = Vector3.zero;
		// Panning pauses for 0.1 seconds after a press on the field.
		if (Time.time < clickStartTime + 0.1f) {
			return;
		}
		deltaCameraPos += Vector3.right * CrossPlatformInputManager.GetAxis("Horizontal") * Time.deltaTime * 50.0f;
		deltaCameraPos += Vector3.forward * CrossPlatformInputManager.GetAxis("Vertical") * Time.deltaTime * 50.0f;
		
		
		// The pointer within 10 pixels of a screen edge pans at 50 units per second in that
		// direction.
		if (Input.mousePosition.x < 10) {
			if (Input.mousePosition.x > -10) {
				deltaCameraPos -= Vector3.right * Time.deltaTime * 50.0f;
			}
		}
		if (Input.mousePosition.y < 10) {
			if (Input.mousePosition.x > -10) {
				deltaCameraPos -= Vector3.forward * Time.deltaTime * 50.0f;
			}
		}
		if (Input.mousePosition.x < Screen.width+10) {
			if (Input.mousePosition.x > Screen.width-10) {
				deltaCameraPos += Vector3.right * Time.deltaTime * 50.0f;
			}
		}
		if (Input.mousePosition.y < Screen.height+10) {
			if (Input.mousePosition.y > Screen.height-10) {
				deltaCameraPos += Vector3.forward * Time.deltaTime * 50.0f;
			}
		}
		Camera.main.transform.position += deltaCameraPos;
		// Clamps the camera to x in [-10, 120] and z in [-50, 100] after all panning is applied.
		if (Camera.main.transform.position.x < -10) {
			Camera.main.transform.position = new Vector3(-10, Camera.main.transform.position.y, Camera.main.transform.position.z);
		}
		if (Camera.main.transform.position.z < -50) {
			Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, -50);
		}
		if (Camera.main.transform.position.x > 120) {
			Camera.main.transform.position = new Vector3(120, Camera.main.transform.position.y, Camera.main.transform.position.z);
		}
		if (Camera.main.transform.position.z > 100) {
			Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 100);
		}
		
	}
	/// <summary>
	/// Stores the press position and time that ClickOnField and Update compare against.
	/// </summary>
	public void ClickOnFieldStart(){
		mousePosDownSaved = Input.mousePosition;
		clickStartTime = Time.time;
	}
	/// <summary>
	/// Out-of-range coordinates report none instead of throwing.
	/// </summary>
	public GameField.blockTypes GetBlockType(int x, int y){
		if(x>=0 && x<fieldSize && y>=0 && y<fieldSize){
			return cells[x,y].GetComponent<CellParams>().type;
		}
		return GameField.blockTypes.none;
	}
	/// <summary>
	/// Holds the clicked slot between ClickOnCell opening the purchase panel and the panel calling
	/// BuyCell through eventBuyOk.
	/// </summary>
	int buyCellX;
	int buyCellY;
	/// <summary>
	/// Checks money again at confirm time, since it may have changed while the panel was open.
	/// </summary>
	void BuyCell(){
		int x = buyCellX;
		int y = buyCellY;
		if (x < 0 || x >= fieldSize || y < 0 || y >= fieldSize) {
			return;
		}
		if (cells[x, y].GetComponent<CellParams>().type == blockTypes.blocked5x5 && curBlockType != GameField.blockTypes.destroyMode) {
			if(GameResources.inst){
				if(GameResources.inst.Money >= cells[x,y].GetComponent<CellParams>().price){
					GameResources.inst.Money-=cells[x,y].GetComponent<CellParams>().price;
				}else{
					NoMoney();
					return;
				}
			}
			// This turns the clicked slot into the block's corner. With cellSize 5, the block for
			// slots 5..9 sits at (5+2)*5 = 35, and 35/5 - 2 = 5. The new x is inside the same
			// block, so the y lookup still reads that block.
			x = (int)(cells[x,y].position.x/cellSize-2);
			y = (int)(cells[x,y].position.z/cellSize-2);
			Destroy(cells[x, y].gameObject);
			for (int i = 0; i < 5; i++) {
				for (int j = 0; j < 5; j++) {
					cells[x + i, y + j] = Instantiate(cellGrass, new Vector3((x + i) * cellSize, 0, (y + j) * cellSize), new Quaternion());
					cells[x + i, y + j].SetParent(transform);
				}
			}
			// Roads are not merged here, since unlocking only adds grass.
			GenerateMarksBySelectedPref(curActiveBlock);
		}
	}
	/// <summary>
	/// Has three branches: a locked block is bought or unlocked; in destroyMode, any non-grass,
	/// non-locked object is removed with a refund; otherwise the selected prefab is placed if it
	/// fits and can be paid for.
	/// </summary>
	public void ClickOnCell(int x, int y, bool disableRoads = false) {

		if (x < 0 || x >= fieldSize || y < 0 || y >= fieldSize) {
			return;
		}
		
		if (cells[x, y].GetComponent<CellParams>().type == blockTypes.blocked5x5 && curBlockType != GameField.blockTypes.destroyMode) {
			if(GameResources.inst){
				if(GameResources.inst.Money >= cells[x,y].GetComponent<CellParams>().price){
					buyCellX = x;
					buyCellY= y;
					byObjectPanel.gameObject.SetActive(true);
					PanelBuyObject.eventBuyOk = BuyCell;
				}else{
					NoMoney();
					return;
				}
				return;
			}
			x = (int)(cells[x,y].position.x/cellSize-2);
			y = (int)(cells[x,y].position.z/cellSize-2);
			Destroy(cells[x, y].gameObject);
			for (int i = 0; i < 5; i++) {
				for (int j = 0; j < 5; j++) {
					cells[x + i, y + j] = Instantiate(cellGrass, new Vector3((x + i) * cellSize, 0, (y + j) * cellSize), new Quaternion());
					cells[x + i, y + j].SetParent(transform);
				}
			}
			GenerateMarksBySelectedPref(curActiveBlock);
			
		}else if(curBlockType == GameField.blockTypes.destroyMode && cells[x,y].GetComponent<CellParams>().type!=GameField.blockTypes.grass
		         && cells[x,y].GetComponent<CellParams>().type!=GameField.blockTypes.blocked5x5){
			int sizex = cells[x,y].GetComponent<CellParams>().sizeX;
			int sizey = cells[x,y].GetComponent<CellParams>().sizeY;
			if(GameResources.inst){
				GameResources.inst.Money+= cells[x,y].GetComponent<CellParams>().price;
			}
			// Placed objects sit at their corner slot times cellSize, so dividing by cellSize
			// gives the footprint's first slot, wherever inside the object the click landed.
			Vector3 pos = cells[x,y].transform.position;
			
			for (int i = (int)(pos.x / cellSize); i < (int)(pos.x / cellSize)+sizex; i++) {
				for (int j = (int)(pos.z / cellSize); j < (int)(pos.z / cellSize)+sizey; j++) {
					Destroy(cells[i, j].gameObject);
					cells[i, j] = Instantiate(cellGrass, new Vector3((i) * cellSize, 0, (j) * cellSize), new Quaternion());
					cells[i, j].SetParent(transform);
				}
			}
			CombineAllRoad();
		}else if (curActiveBlock != null && IsPosibleToPlantBlock(x, y, curActiveBlock.GetComponent<CellParams>().sizeX, curActiveBlock.GetComponent<CellParams>().sizeY,curActiveBlock.GetComponent<CellParams>().type)) {
			if(GameResources.inst){
				if(GameResources.inst.Money >= curActiveBlock.GetComponent<CellParams>().price){
					GameResources.inst.Money-=curActiveBlock.GetComponent<CellParams>().price;
				}else{
					NoMoney();
					return;
				}
			}
			for (int i = x; i < x + curActiveBlock.GetComponent<CellParams>().sizeX; i++) {
				for (int j = y; j < y + curActiveBlock.GetComponent<CellParams>().sizeY; j++) {
					Destroy(cells[i, j].gameObject);
				}
			}
			// One instance is made and then stored in every slot of its footprint.
			cells[x, y] = Instantiate(curActiveBlock, new Vector3(x * cellSize, 0, y * cellSize), new Quaternion());
			cells[x, y].SetParent(transform);
			for (int i = x; i < x + curActiveBlock.GetComponent<CellParams>().sizeX; i++) {
				for (int j = y; j < y + curActiveBlock.GetComponent<CellParams>().sizeY; j++) {
					cells[i, j] = cells[x, y];
					cells[i, j].SetParent(transform);
				}
			}

			// Every grass slot in the one-cell ring around the footprint, corners included,
			// becomes road. For a 2x2 at (3, 3), slots 2..5 on both axes are checked. Load passes
			// disableRoads so saved roads are not created twice.
			if (curActiveBlock.GetComponent<CellParams>().includeRoad && disableRoads == false) {
				for (int i = x - 1; i < x + curActiveBlock.GetComponent<CellParams>().sizeX + 1; i++) {
					for (int j = y - 1; j < y + curActiveBlock.GetComponent<CellParams>().sizeY + 1; j++) {
						
						if (i >= 0 && i < fieldSize && j >= 0 && j < fieldSize && cells[i, j].GetComponent<CellParams>().type == blockTypes.grass) {
							Destroy(cells[i, j].gameObject);
							
							cells[i, j] = Instantiate(cellRoad, new Vector3(i * cellSize, 0, j * cellSize), new Quaternion());
							cells[i, j].SetParent(transform);
						}
					}
				}
			}
			GenerateMarksBySelectedPref(curActiveBlock);
			CombineAllRoad();
		}
	}
	/// <summary>
	/// A press-to-release move of more than 5 pixels counts as a drag, not a click.
	/// </summary>
	public void ClickOnField() {
		if (firstClicOnFied) {
			firstClicOnFied = false;
			return;
		}
		if ((mousePosDownSaved - Input.mousePosition).magnitude > 5) {
			return;
		}
		
		int x = 0;
		int y = 0;
		if (GetCellXYByMouse(out x, out y)) {
			ClickOnCell(x, y);
		}
	}
	
	
	/// <summary>
	/// Cash only needs its single slot to be grass on the field border, and its size is ignored.
	/// Anything else needs every footprint slot in bounds and grass; for example, a 2x2 at x = 24
	/// fails once i reaches 25 in a 25-wide field.
	/// </summary>
	bool IsPosibleToPlantBlock(int x, int y, int sizeX, int sizeY, blockTypes type) {
		if(type == blockTypes.cash){
			if(x == 0 || y == 0 || x == fieldSize-1 || y == fieldSize-1){
				if(cells[x,y].GetComponent<CellParams>().type == blockTypes.grass){
					return true;
				}
			}
			return false;
		}
		for (int i = x; i < x + sizeX; i++) {
			for (int j = y; j < y + sizeY; j++) {
				if (i < 0 || i >= fieldSize || j < 0 || j >= fieldSize) {
					return false;
				}
				if (cells[i, j].GetComponent<CellParams>().type != blockTypes.grass) {
					return false;
				}
			}
		}
		return true;
	}
	
	
	bool GetCellXYByMouse(out int x, out int y) {
		var pos = Input.mousePosition;
		var ray = Camera.main.ScreenPointToRay(pos);
		x = 0;
		y = 0;
		RaycastHit hit;
		// Only colliders on layer 1 are hit. Adding half a cell rounds to the nearest slot centre:
		// with cellSize 5, hit x 7.4 gives 1 and 7.6 gives 2.
		if (Physics.Raycast(ray, out hit, 1000, 1 << 1)) {
			x = Mathf.Clamp((int)((hit.point.x + cellSize / 2) / cellSize), 0, fieldSize - 1);
			y = Mathf.Clamp((int)((hit.point.z + cellSize / 2) / cellSize), 0, fieldSize - 1);
			
			return true;
		}
		return false;
	}
	
	
	/// <summary>
	/// For each slot, stores its type and its object's position in cell units. For multi-slot
	/// objects that is the corner; for locked blocks it is the centre.
	/// </summary>
	public void Save() {
		PlayerPrefs.SetInt("Money", GameResources.inst.Money);
		PlayerPrefs.SetInt("Food", GameResources.inst.Food);
		PlayerPrefs.SetInt("Loyalnost", GameResources.inst.Loyalnost);
		for (int i = 0; i < fieldSize; i++) {
			for (int j = 0; j < fieldSize; j++) {
				PlayerPrefs.SetInt("CellTypeX" + i + "Y" + j, (int)cells[i, j].GetComponent<CellParams>().type);
				PlayerPrefs.SetInt("CellX" + i + "Y" + j + "ObjPosX", (int)(cells[i, j].position.x / cellSize));
				PlayerPrefs.SetInt("CellX" + i + "Y" + j + "ObjPosY", (int)(cells[i, j].position.z / cellSize));
			}
		}
	}
	/// <summary>
	/// Rebuilds the locked grid, then replays the save in two passes. The first pass clicks each
	/// locked slot whose saved type is not locked, and the second places every saved object. Money
	/// is set high so the price checks during replay pass, and the real saved values are restored
	/// at the end.
	/// </summary>
	public void Load() {
		enableGenerationMarks = false;
		enablCombineRoads = false;
		for (int i = 0; i < fieldSize; i++) {
			for (int j = 0; j < fieldSize; j++) {
				if(cells[i,j]!=null){
					Destroy(cells[i,j].gameObject);
				}
			}
		}
		for (int i = 0; i < fieldSize; i += 5) {
			for (int j = 0; j < fieldSize; j += 5) {
				var obj = Instantiate(cellBloc5x5, new Vector3(i * cellSize + 2 * cellSize, 0, j * cellSize + 2 * cellSize), new Quaternion());
				obj.SetParent(transform);
				for (int k = 0; k < 5; k++) {
					for (int l = 0; l < 5; l++) {
						cells[i + k, j + l] = obj;
					}
				}
			}
		}
		if (GameResources.inst) {
			GameResources.inst.Money = 10000000;
		}
		for (int i = 0; i < fieldSize; i++) {
			for (int j = 0; j < fieldSize; j++) {
				if (cells[i, j].GetComponent<CellParams>().type == blockTypes.blocked5x5) {
					var blockType = (blockTypes)PlayerPrefs.GetInt("CellTypeX" + i + "Y" + j);
					if (blockType != blockTypes.blocked5x5) {
						ClickOnCell(i, j);
					}
				}
			}
		}
		// Slots are scanned with x outer and y inner, so a multi-slot object's corner is reached
		// first. Its other slots stop being grass after placement and are skipped.
		for (int i = 0; i < fieldSize; i++) {
			for (int j = 0; j < fieldSize; j++) {
				if (cells[i, j].GetComponent<CellParams>().type == blockTypes.grass) {
					var blockType = (blockTypes)PlayerPrefs.GetInt("CellTypeX" + i + "Y" + j);
					if (blockType != blockTypes.grass) {
						CurBlockType = blockType;
						if(curActiveBlock){
							if(curActiveBlock.GetComponent<CellParams>().sizeX>1 || curActiveBlock.GetComponent<CellParams>().sizeY>1){
								ClickOnCell(PlayerPrefs.GetInt("CellX" + i + "Y" + j + "ObjPosX"), PlayerPrefs.GetInt("CellX" + i + "Y" + j + "ObjPosY"), true);
							}else{
								ClickOnCell(i, j, true);
							}
							cells[i, j].GetComponent<CellParams>().BuildingSetComplete();
						}
					}
				}
			}
		}
		CurBlockType = blockTypes.none;
		// Resources are restored after Init, so the costs spent during replay do not change the
		// saved amounts.
		GetComponent<GameResources>().Init();
		GameResources.inst.Money = PlayerPrefs.GetInt("Money");
		GameResources.inst.Food = PlayerPrefs.GetInt("Food");
		GameResources.inst.Loyalnost = PlayerPrefs.GetInt("Loyalnost");
		enableGenerationMarks = true;
		enablCombineRoads = true;
		CombineAllRoad();
	}
}
