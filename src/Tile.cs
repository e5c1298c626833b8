/*
 * Represents one numbered piece: it holds its value and type and colours itself from the theme's
 * colour bank. It keeps its outer sprite, inner sprite and label in step for sorting order and
 * alpha. Dragging begins in MtOnPressBegin, and isPlacementAllowed tests the point under the tile
 * for a free TouchTrigger. The tile keeps its move, scale, pulse, shake and bulge tweens in fields
 * and kills the old one before starting a new one. killMoveAndScale also completes a refresh
 * sequence attached from outside.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class Tile : MonoBehaviour, IThemeable {

	public TileType tileType;

	public int tileValue = 1;

	public SpriteRenderer spriteRenderer;
	public SpriteRenderer innerSpriteRenderer;

	public TextMesh tileLabel;
	private SortingLayer tileLabelSortingLayer;

	public bool isPlaced = false;

	public LayerMask mask;

	/// <summary>
	/// Fixed buffer of four for OverlapPointNonAlloc, so placement checks allocate nothing; only
	/// the first hit is read.
	/// </summary>
	private Collider2D[] hitObjects = new Collider2D[4];

	/// <summary>
	/// Set by markPositionDirty together with an offset and cleared by clearPositionDirtyFlag; the
	/// tile itself never reads them.
	/// </summary>
	public bool isPosDirty { get; private set; }
	public int posDirtyOffset { get; private set; }

	private Vector3 originalPalettePos;

	public Palette parentPalette;

	private List<int>[] tileSampleInfo;

	private Tweener shakeTween;
	private Tweener pulsateTween;

	private Sequence bulgeSequence;

	private Tweener moveTween;
	private Tweener scaleTween;

	private Sequence refreshSeq;

	private PlayerDataManager pdm;

	// Use this for initialization
	void Awake () {
		spriteRenderer = GetComponent<SpriteRenderer>();
		tileLabelSortingLayer = tileLabel.GetComponent<SortingLayer>();
	}

	void Start(){
		pdm = PlayerDataManager.Instance;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Sets the value and label first, then applies the livery. setValue skips the livery here, so
	/// a new tile is coloured once, by the explicit call.
	/// </summary>
	public void init(int value = 1, TileType tType = TileType.NORMAL){
		setValue (value, false, true);
		setType (tType);

		updateTileLivery (value);
	}

	public void updateTileLivery(){
		updateTileLivery (tileValue);
	}

	/// <summary>
	/// Wraps value - 1 into the colour list so colours cycle. Example with 10 colours: value 23
	/// gives index 22, ratio 2, so index 2. An index with no entry, such as from a value of 0 or
	/// less, returns null and leaves the colours unchanged. The bank is read through GameTheme.
	/// </summary>
	public void updateTileLivery(int value){
		TileColourBank colorBank = GameTheme.Instance.tileColourBank;

		int clrIdx = value - 1;

		if (clrIdx >= colorBank.getColorQuantity ()) {
			int ratio = Mathf.Abs(clrIdx / colorBank.getColorQuantity ());
			clrIdx -= (ratio * colorBank.getColorQuantity ());
		}

		TileColor tColor = colorBank.getTileColorByValue (clrIdx);

		if (tColor != null) {
			if (tColor.containsInnerColor) {
				innerSpriteRenderer.gameObject.SetActive (true);
				innerSpriteRenderer.gameObject.transform.localScale = new Vector3 (colorBank.innerWidth, colorBank.innerWidth, 1f);
			} else {
				innerSpriteRenderer.gameObject.SetActive (false);
			}

			spriteRenderer.color = tColor.outerColor;
			innerSpriteRenderer.color = tColor.innerColor;
			tileLabel.color = tColor.textColor;
		}
	}

	public void updateLabel(){
		updateLabel (tileValue);
	}

	public void updateLabel(int val){
		if (tileLabel != null) {
			tileLabel.text = val.ToString ();
		}
	}

	public void LoadTheme(){
		updateTileLivery ();
	}

	/// <summary>
	/// Works on the label's SortingLayer component, either adding val to its order or setting it
	/// outright, then reapplies sorting. A label without that component is skipped.
	/// </summary>
	private void modifyTileLabelSortingOrder(int val, bool isRelative = false){
		if (tileLabelSortingLayer != null) {
			if (isRelative) {				
				tileLabelSortingLayer.sortLayerOrder += val;
			} else {
				tileLabelSortingLayer.sortLayerOrder = val;
			}
			tileLabelSortingLayer.updateSorting ();
		}
	}

	/// <summary>
	/// Shifts the outer, inner and label orders by the same amount, keeping their relative
	/// stacking.
	/// </summary>
	public void modifySpriteOrder(int modify){
		spriteRenderer.sortingOrder += modify;
		innerSpriteRenderer.sortingOrder += modify;

		modifyTileLabelSortingOrder (modify, true);
	}

	/// <summary>
	/// Each layer sets three consecutive orders (outer, inner, then label) so the label stays on
	/// top: 7-9 below default, 15-17 palette, 18-20 palette top, and 11-13 otherwise.
	/// </summary>
	public void modifySpriteOrderByLayer(TileSpriteOrder layer){
		switch (layer) {
		case TileSpriteOrder.BELOW_DEFAULT_1:
			{
				spriteRenderer.sortingOrder = 7;
				innerSpriteRenderer.sortingOrder = 8;

				modifyTileLabelSortingOrder (9, false);
				break;
			}
		case TileSpriteOrder.PALETTE:
			{
				spriteRenderer.sortingOrder = 15;
				innerSpriteRenderer.sortingOrder = 16;

				modifyTileLabelSortingOrder (17, false);			
				break;
			}
		case TileSpriteOrder.PALETTE_TOP_1:
			{
				spriteRenderer.sortingOrder = 18;
				innerSpriteRenderer.sortingOrder = 19;				

				modifyTileLabelSortingOrder (20, false);			
				break;
			}
		default:
			{
				spriteRenderer.sortingOrder = 11;
				innerSpriteRenderer.sortingOrder = 12;

				modifyTileLabelSortingOrder (13, false);			
				break;
			}
		}
	}

	/// <summary>
	/// Changes only the alpha, keeping each part's RGB.
	/// </summary>
	public void setAlpha(float val){

		if (tileLabel != null) {
			Color newColor = tileLabel.color;
			newColor.a = val;
			tileLabel.color = newColor;
		}

		if (spriteRenderer != null) {
			Color newColor = spriteRenderer.color;
			newColor.a = val;
			spriteRenderer.color = newColor;
		}

		if (innerSpriteRenderer != null) {
			Color newColor = innerSpriteRenderer.color;
			newColor.a = val;
			innerSpriteRenderer.color = newColor;
		}

	}

	/// <summary>
	/// Ignored once the tile is placed. Otherwise the tile moves to the input point, raised by 1.5
	/// times its bounds height. These tweens are not stored, so the kill methods do not stop them.
	/// </summary>
	private void MtOnPressBegin(){
		if (isPlaced) {
			return;
		}

		originalPalettePos = gameObject.transform.position;

		gameObject.transform.DOScale (Vector3.one, 0.1f);

		Vector3 inputLoc = EventManager.getScreenInputPos ();
		Vector3 targetLoc = Camera.main.ScreenToWorldPoint(inputLoc);
		targetLoc.z = 0;

		targetLoc.y += GetMaxBounds ().size.y * 1.5f;

		gameObject.transform.DOMove(targetLoc, 0.1f);
	}

	/// <summary>
	/// True only when the tile's position overlaps a TouchTrigger that holds no tile.
	/// </summary>
	public bool isPlacementAllowed(){

		GridManager gridManager = GridManager.Instance;

		TouchTrigger touchTrigger = getOverlappingTouchTrigger ();

		if (touchTrigger != null && touchTrigger.tile == null) {
			return true;
		}

		return false;
	}

	private TouchTrigger getOverlappingTouchTrigger () {
		// Only the first collider in the mask is checked; if it lacks a TouchTrigger, the result
		// is null.
		int numOfObjHits = Physics2D.OverlapPointNonAlloc (this.gameObject.transform.position, hitObjects, mask);

		if (numOfObjHits > 0) {
			TouchTrigger touchTrigger = hitObjects [0].gameObject.GetComponent<TouchTrigger> ();
			return touchTrigger;
		}

		return null;
	}

	/// <summary>
	/// The livery is off by default, so a value change keeps the old colours until updateTileLivery
	/// runs.
	/// </summary>
	public void setValue(int val, bool updateLivery = false, bool updateLabel = true){
		tileValue = val;

		if (updateLabel) {
			this.updateLabel ();
		}

		if (updateLivery) {
			updateTileLivery (val);
		}
	}

	public void setType(TileType val){
		tileType = val;
	}

	public void markPositionDirty(int posOffset = 0){
		isPosDirty = true;
		posDirtyOffset = posOffset;
	}

	public void clearPositionDirtyFlag(){
		isPosDirty = false;
		posDirtyOffset = 0;
	}

	/// <summary>
	/// Starts only once: an endless yoyo between the current scale and 1.15 every 0.4 s, until
	/// stopPulsate kills it and resets the scale to one.
	/// </summary>
	public void pulsate(){
		if (pulsateTween == null) {
			pulsateTween = transform.DOScale (new Vector3 (1.15f, 1.15f, 1f), 0.4f).SetLoops (-1, LoopType.Yoyo);
		}
	}

	public void stopPulsate(){
		if (pulsateTween != null) {
			pulsateTween.Kill ();
			pulsateTween = null;
		}
		transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Tilts to -3 degrees, then yoyos to +3 every 0.1 s. Its time scale cancels out DOTween's
	/// global scale: with a global 0.5 this tween runs at 2, so it shakes at normal speed.
	/// </summary>
	public void shake(){
		if (shakeTween == null) {
			transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, -3));
			shakeTween = transform.DOLocalRotate (new Vector3 (0, 0, 3), 0.1f).SetLoops (-1, LoopType.Yoyo);
			shakeTween.timeScale = 1f / DOTween.timeScale;
		}
	}

	public void stopShake(){
		if (shakeTween != null) {
			shakeTween.Kill ();
		}
		shakeTween = null;
		transform.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// Restarts on each call. It spawns the themed pooled effect under the tile's parent at that
	/// parent's local origin. The tile then jumps to 1.05 times its current scale, holds 0.2 s, and
	/// eases to scale one, not back to the earlier scale.
	/// </summary>
	public void bulge(){
		if (bulgeSequence != null) {
			bulgeSequence.Kill ();
		}

		Vector3 originalScale = gameObject.transform.localScale;

		GameObject efx = DrararioHelper.Instance.createGameObjectPrefabFromPool (pdm.securePlayerData.selectedThemeId + "_Efx_DotExplode1", "GamePool", this.gameObject.transform.parent);
		efx.transform.localPosition = Vector3.zero;

		bulgeSequence = DOTween.Sequence ();
		bulgeSequence.Append (gameObject.transform.DOScale (originalScale * 1.05f, 0f).SetEase(Ease.OutExpo));
		bulgeSequence.AppendInterval (0.2f);
		bulgeSequence.Append (gameObject.transform.DOScale (Vector3.one, 0.2f).SetEase(Ease.OutQuad));
		bulgeSequence.Play ();
	}

	public void killMove(){
		if (moveTween != null) {
			moveTween.Kill ();
		}
	}

	public void killScale(){
		if (scaleTween != null) {
			scaleTween.Kill ();
		}
	}

	/// <summary>
	/// Complete jumps the attached refresh sequence to its end state rather than leaving it midway.
	/// </summary>
	public void killMoveAndScale(){
		if (moveTween != null) {
			moveTween.Kill ();
		}

		if (scaleTween != null) {
			scaleTween.Kill ();
		}

		if (refreshSeq != null) {
			refreshSeq.Complete ();
		}
	}

	/// <summary>
	/// Kills the old tweens first so the new move and scale do not compete with earlier ones.
	/// </summary>
	public void moveAndScale(Vector3 moveTo, float moveTime, Vector3 scaleTo, float scaleTime){
		killMoveAndScale ();

		moveTween = gameObject.transform.DOMove (moveTo, moveTime);
		scaleTween = gameObject.transform.DOScale (scaleTo, scaleTime);
	}

	public void moveAndScale(Vector3 moveTo, float moveTime, Ease moveEase, float moveDelay, Vector3 scaleTo, float scaleTime, Ease scaleEase, float scaleDelay){
		killMoveAndScale ();

		moveTween = gameObject.transform.DOMove (moveTo, moveTime).
			SetEase (moveEase).
			SetDelay (moveDelay);
		scaleTween = gameObject.transform.DOScale (scaleTo, scaleTime).
			SetEase (scaleEase).
			SetDelay (scaleDelay);
	}

	/// <summary>
	/// Not stored in moveTween, so killMove and killMoveAndScale cannot cancel it; the tile is
	/// destroyed when the tween ends.
	/// </summary>
	public void mergeAndDestroy(Vector3 moveTo, float moveTime, Ease moveEase, float animationDelay){
		gameObject.transform.DOMove (moveTo, moveTime).
			SetEase (moveEase).
			SetDelay (animationDelay).
			OnComplete (()=>{
		
			Destroy();

			});
	}

	public void move(Vector3 moveTo, float moveTime, Ease moveEase, float animationDelay){
		killMove ();

		moveTween = gameObject.transform.DOMove (moveTo, moveTime).
			SetEase (moveEase).
			SetDelay (animationDelay);
	}

	public void scale(Vector3 scaleTo, float scaleTime, Ease scaleEase, float animationDelay){
		killScale ();

		scaleTween = gameObject.transform.DOScale (scaleTo, scaleTime).
			SetEase (scaleEase).
			SetDelay (animationDelay);
	}

	public void attachRefreshSequence(Sequence seq){
		refreshSeq = seq;
	}

	// Cleanup
	public void Destroy(){
		// Destroys the label's GameObject explicitly before the tile's own.
		Destroy (tileLabel.gameObject);
		Destroy (gameObject);
	}

	/// <summary>
	/// Starts from a zero-size box at the tile position and grows it to cover every active
	/// SpriteRenderer on the tile and its children.
	/// </summary>
	public Bounds GetMaxBounds() {
		Bounds bounds = new Bounds(gameObject.transform.position, Vector3.zero);
		var childRenderers = GetComponentsInChildren<SpriteRenderer>();
		foreach (SpriteRenderer child in childRenderers)
		{
			bounds.Encapsulate(child.bounds);
		}
		return bounds;
	}

}

/// <summary>
/// Colours for one tile value; innerColor matters only when containsInnerColor is true.
/// </summary>
[System.Serializable]
public class TileColor {
	public bool containsInnerColor = false;
	public Color outerColor = Color.white;
	public Color innerColor = Color.white;
	public Color textColor = new Color(0.196f, 0.266f, 0.384f);
}
