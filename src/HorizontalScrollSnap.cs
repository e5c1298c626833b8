/*
 * Snaps a horizontal ScrollRect to whole pages. reset computes one container local position per
 * page, each one viewport width further left, and rebuilds the page bullets. Drag events pick a
 * target position, and Update eases the container toward it each frame until it is within one
 * unit. currentScreenIndex is 1-based, changes only when FindClosestFrom picks a target, and
 * decides which bullet is drawn opaque. reset must run before a release can snap, because
 * OnEndDrag returns early while the position list is null.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;


[RequireComponent(typeof (ScrollRect))]
public class HorizontalScrollSnap : MonoBehaviour, IEventSystemHandler, IBeginDragHandler, IEndDragHandler, IDragHandler,IPointerDownHandler{
	private Vector3 m_LerpTarget;										// Position to lerp the child to

	/// <summary>
	/// While true, Update moves the container toward m_LerpTarget; OnDrag clears it so the pointer
	/// takes over again.
	/// </summary>
	private bool m_Lerp;			
	private RectTransform m_ScrollViewRectTrans;
	
	/// <summary>
	/// Index i holds the container position for page i+1; stays null until reset runs.
	/// </summary>
	private List<Vector3> m_Positions;									// Positions of each child transform
	private ScrollRect m_ScrollRect;
	
	[Tooltip("the container the screens or pages belong to")]public Transform ScreensContainer;				// reference to the container the child objects are in
	[Tooltip("how many screens or pages are there within the content")]public int Screens = 1;						// number of screens or pages the content has
	[Tooltip("which screen or page to start on")]public int StartingScreen = 1;					// which screen or page to show as the current
	[Tooltip("speed which the screen or page snaps to its desired position")]public float snapSpeed = 5;							// speed on screen change to snap to
	
	/// <summary>
	/// 1-based page number, matching the keys of bulletList.
	/// </summary>
	public int currentScreenIndex;								// the current screen to show
	 
	/// <summary>
	/// Horizontal release speed, in screen pixels per second, at or above which a release moves one
	/// whole page instead of settling on the nearest one.
	/// </summary>
	public float velocityNeededToSnapNext = 200f;
	//in secs
	private float dragBeginTime;							// time when OnBeginDrag() was called
	/// <summary>
	/// Pointer screen position at drag start, compared with the release position in OnEndDrag.
	/// </summary>
	private Vector3 dragBeginPanelPos;
	public RectTransform BulletContainer;					
	/// <summary>
	/// Keys are 1-based page numbers, so currentScreenIndex can look up its bullet directly.
	/// </summary>
	private Dictionary<int,Image> bulletList;
	//--------------------------------------------------
	
	private void Start(){
		m_ScrollRect = gameObject.GetComponent<ScrollRect>();
		m_ScrollViewRectTrans = gameObject.GetComponent<RectTransform>();
		
		// init values
		m_ScrollRect.inertia = false;
		// Inertia off keeps the ScrollRect from drifting after release, so the lerp in Update is
		// the only thing moving the content.
		m_Lerp = false;
	}
	public void reset(){ reset(Screens,StartingScreen); }
	/// <summary>
	/// Components are fetched again here so reset works even when called before Start has run.
	/// </summary>
	public void reset(int totalScreens, int startScreen = 1){	
		if(m_ScrollRect == null){ m_ScrollRect = gameObject.GetComponent<ScrollRect>();}
		if(m_ScrollViewRectTrans == null){ m_ScrollViewRectTrans = gameObject.GetComponent<RectTransform>();}
		
		m_Positions = new List<Vector3>();
		Screens = totalScreens;
		StartingScreen = startScreen;
		currentScreenIndex = StartingScreen ;
		// init values
		if (Screens>0) {
			//init positions
			Vector3 startpos = ScreensContainer.localPosition;
			// Example: with 3 pages and a viewport 400 wide, endpos lies 800 to the left, giving
			// positions at x offsets 0, -400 and -800.
			Vector3 endpos = ScreensContainer.localPosition + Vector3.left * ((Screens-1) * m_ScrollViewRectTrans.rect.width);

			for (int i = 0; i < Screens; i++)
			{
				// With one page this is 0/0, which is NaN, so it is forced to 0 and the single
				// position equals the start.
				float dim = (float)i/((float)(Screens-1));
				if(float.IsNaN(dim)){ dim = 0;}

				m_ScrollRect.horizontalNormalizedPosition = dim;
				m_Positions.Add(Vector3.Lerp(startpos, endpos, dim));
			}
		}
		
		// Screens are numbered from 1, so screen 1 maps to 0; with one page there is nothing to
		// scroll and the position is 0.
		m_ScrollRect.horizontalNormalizedPosition = Screens > 1 ? (StartingScreen-1)/((float)(Screens-1)) : 0;
		
		resetBullets();
	}
	public void resetBullets(){
		if(bulletList!=null){ 
			foreach(KeyValuePair<int, Image> node in bulletList){
				Destroy(node.Value.gameObject.transform.parent.gameObject);
			}
		}
		bulletList = new Dictionary<int,Image>();
		for(var i=0; i<Screens; i++){
			GameObject node = DrararioHelper.Instance.createGameObjectPrefab("Prefabs/UI/ScrollPanelBullet",BulletContainer);
			Image image = node.GetComponentInChildren<Image>();
			// Bullets are numbered from 1 to Screens.
			bulletList.Add(i+1,image);
		}
		updateBullet(getCurrentScreenIndex());
	}
	public void updateBullet(int currentScreen){
		foreach(KeyValuePair<int, Image> node in bulletList){
			if(node.Value!=null){
				// Every bullet is first dimmed to 60% alpha; the current one is then made opaque,
				// and a page number with no bullet leaves them all dimmed.
				node.Value.color = new Color(1,1,1,.6f);
			}
		}
		
		if(bulletList.ContainsKey(currentScreen) && bulletList[currentScreen]!=null){
			bulletList[currentScreen].color = Color.white;
		}
	}
	void Update(){
		if (m_Lerp){
			// update position
			ScreensContainer.localPosition = Vector3.Lerp(ScreensContainer.localPosition, m_LerpTarget, snapSpeed * Time.deltaTime);
			var dist = Mathf.Abs(ScreensContainer.localPosition.x - m_LerpTarget.x);
			// Only x is compared; the snap ends once the container is within one unit of the
			// target.
			if (dist <= 1){
				m_Lerp = false;
				OnSnapEnd();
			}
			updateBullet(getCurrentScreenIndex());
		}
	}

	public int getCurrentScreenIndex(){
		return currentScreenIndex;
	}
	
	public void GoScreenRight(){
		m_Lerp = true;
		// Targets the page nearest a point one viewport width to the right, which is the previous
		// page, since later pages lie further left.
		m_LerpTarget = GetClosestAwayFrom(ScreensContainer.localPosition,m_Positions,Vector3.right);
	}
	public void GoScreenLeft(){
		m_Lerp = true;
		m_LerpTarget = GetClosestAwayFrom(ScreensContainer.localPosition,m_Positions,Vector3.left);
	}
	
	/// <summary>
	/// Speed is x movement over elapsed time. For example, 300 px in 0.5 s gives 600, which is at
	/// or above the default 200, so the view moves a whole page. A positive value means the pointer
	/// moved right, which leads to GoScreenRight.
	/// </summary>
	public void OnEndDrag(PointerEventData eventData){
		float easeTime = Time.timeSinceLevelLoad - dragBeginTime;
		Vector3 currentPanelPos = eventData.position;
		Vector3 panelDelta = currentPanelPos - dragBeginPanelPos;
		float velocity = panelDelta.x / (easeTime);
		
		if(m_Positions == null){ return; }
		
		if (m_ScrollRect.horizontal){
			m_Lerp = true;
			if(Mathf.Abs(velocity)<velocityNeededToSnapNext){
				// A slow release settles on whichever page position is nearest the current one.
				m_LerpTarget = FindClosestFrom(ScreensContainer.localPosition, m_Positions);
			}else if(velocity>0){
				GoScreenRight();
			}else {
				GoScreenLeft();
			}
		}
	}
	public void OnDrag(PointerEventData eventData){
		m_Lerp = false;
	}
	public void OnSnapEnd(){
		
	}
	public void OnBeginDrag(PointerEventData eventData){ 
		dragBeginTime = Time.timeSinceLevelLoad; 
		dragBeginPanelPos = eventData.position; 
		EventSystem.current.SetSelectedGameObject(gameObject, eventData);  // Used for gamepad
	}
	
	//called whenever onEndDrag
	private Vector3 FindClosestFrom(Vector3 start, List<Vector3> positions){
		Vector3 closest = Vector3.zero;
		float distance = Mathf.Infinity;
		
		for (int i = 0; i < positions.Count; i++){
			Vector3 diff = start - positions[i];
			
			float curDistance = Mathf.Abs(diff.x);
			if (curDistance < distance){
				distance = curDistance;
				closest = positions[i];
				currentScreenIndex = i+1;
			}
		}
		
		return closest;
	}
	
	/// <summary>
	/// Shifts the start by one viewport width along the axis; any axis other than left or right
	/// leaves the comparison point at zero. At the first page, going right still finds page 1, so
	/// the view stays put.
	/// </summary>
	private Vector3 GetClosestAwayFrom(Vector3 start, List<Vector3> positions,Vector3 axis){
		Vector3 compare = Vector3.zero;
		
		if(axis==Vector3.right){
			compare = new Vector3(start.x+m_ScrollViewRectTrans.rect.width,start.y,start.z);
		}else if(axis==Vector3.left){
			compare = new Vector3(start.x-m_ScrollViewRectTrans.rect.width,start.y,start.z);
		}
		return FindClosestFrom(compare, positions);
	}

	public void OnPointerDown(PointerEventData eventData){
		EventSystem.current.SetSelectedGameObject(gameObject, eventData);  // Used for gamepad
	}
}
