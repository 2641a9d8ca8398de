/*
 * A rocket that follows a spline path until it is released and then flies straight along its
 * negative right axis, driven each frame by a StateMachine that Boot starts in RocketBootState.
 * Boot resets every flag, places the rocket at the path start and picks its sprites; owners listen
 * through the OnTrigger, OnSuccess and OnFailed delegates. Hitting a Cluster records its hit
 * result, spawns explosions and reports success, while leaving the screen or touching an
 * OutsideWall after release reports failure once per boot.
 */
using UnityEngine;

public class Rocket : MonoBehaviour, IRocket
{
	public enum typeRocketDefault
	{
		Normal,
		Double,
		Tripple,
	}
	public typeRocketDefault _rocketType;
	public GameObject shipActive;
	public GameObject shipInactive;
	public GameObject shipRing;
	public UISprite shipActiveSprite;
	public UISprite shipInactiveSprite;

	public delegate void OnRocketDelegate(Rocket pRocket);
	public OnRocketDelegate OnTrigger;
	public OnRocketDelegate OnSuccess;
	public OnRocketDelegate OnFailed;

	private StateMachine statemachine;
	[HideInInspector] public bool isInitialized = false;

	//Rocket variables
	[HideInInspector] public float delay = 0f;
	[HideInInspector] public float moveSpeed;
	[HideInInspector] public float moveTime;
	[HideInInspector] public float rotationSpeed;
	[HideInInspector] public float moveReleaseSpeedMultiplier = 0.0001f;
	[HideInInspector] public float size = 1f;
	[HideInInspector] public ClusterSpawnPoint.ClusterType type;
	[HideInInspector] public UISprite[] sprites;

	private GameLogic gl;
	private string path;

	public bool isReleased { get; set; }
	public bool isInteractionEnabled { get; set; }
	public bool isFinished { get; set; }
	public bool isCollided { get; set; }
	public bool isChild { get; set; }

	protected bool _isFocused = false;
	protected bool _isChild = false;
	public int clusterSize { get; private set; }

	public typeRocketDefault rocketType
	{
		get
		{
			return _rocketType;
		}
	}


	public virtual bool isFocused
	{
		get
		{
			return _isFocused;
		}
		set
		{
			_isFocused = value;
			// The active ship shows while focused or once released; the ring shows only for the
			// three rotating cluster types and only before release.
			shipActive.SetActive(value || isReleased);
			shipInactive.SetActive(!value && !isReleased);
			shipRing.SetActive((type == ClusterSpawnPoint.ClusterType.Rotate 
				|| type == ClusterSpawnPoint.ClusterType.DoubleRotate 
				|| type == ClusterSpawnPoint.ClusterType.TrippleRotate) 
				&& !isReleased);
		}
	}
	private Vector3[] _path;

	private void Awake()
	{
		// Sprites must be cached before MakePixelPerfect, which iterates this array.
		sprites = GetComponentsInChildren<UISprite>();
		MakePixelPerfect();
		GetComponent<Rigidbody2D>().Sleep();
		gl = FindObjectOfType(typeof(GameLogic)) as GameLogic;
	}

	public virtual void Boot(Vector3[] pPath, ClusterSpawnPoint.ClusterType cType, float pDelay, float pMoveTime, float pMoveSpeed, float pRotationSpeed, float pReleaseSpeedMultiplier, float pSize, int pDepth, bool pIsChild)
	{
		_path = pPath;
		type = cType;

		isReleased = false;
		isFinished = false;
		isInteractionEnabled = false;
		// type and isReleased are assigned first because this setter reads both to pick which ship
		// objects and ring to show.
		isFocused = false;
		isInitialized = false;
		isCollided = false;

		GetComponent<Rigidbody2D>().Sleep();

		//Dynamic Rocket variables.
		delay = pDelay;
		moveSpeed = pMoveSpeed;
		moveTime = pMoveTime;
		moveReleaseSpeedMultiplier = pReleaseSpeedMultiplier;
		isChild = pIsChild;
		rotationSpeed = pRotationSpeed;
		size = pSize;

		// Needs _path set above; progress 0 places and orients the rocket at the start of the
		// path.
		MoveAndRotateOnSpline(0f);

		string pivot = string.Empty;
		// Normal leaves pivot empty, so a Normal rocket with MASTERMODE 0 gets
		// "g_game-rocket-0-enabled" and a Double one "g_game-rocket-0-double-enabled".
		switch (rocketType)
		{
			case typeRocketDefault.Double: pivot = "double-"; break;
			case typeRocketDefault.Tripple: pivot = "tripple-"; break;
		}
		
		if (PlayerPrefs.GetInt("MASTERMODE") == 0)
		{
			shipActiveSprite.spriteName = "g_game-rocket-0-" + pivot + "enabled";
			shipInactiveSprite.spriteName = "g_game-rocket-0-" + pivot + "disabled";
		}
		else
		{

			int index = MasterIndexUtil.GetIndex();
			// With an index of 2, a Tripple rocket gets "g_game-rocket-2-tripple-enabled" and
			// "g_game-rocket-2-tripple-disabled".
			shipActiveSprite.spriteName = "g_game-rocket-" + index + "-" + pivot + "enabled";
			shipInactiveSprite.spriteName = "g_game-rocket-" + index + "-" + pivot + "disabled";
		}
		statemachine = new StateMachine();
		statemachine.ChangeState(new RocketBootState(this));
	}

	public virtual void Release()
	{
		if(!isChild)
		{
			SoundEffectPlayer.Instance.PlayWithCooldown(.03f, PrefabAudioManager.Instance.rocket, SoundEffectChannels.Rocket);
		}

		// Marked released before OnTrigger runs so listeners already see the rocket as released.
		isReleased = true;
		shipRing.SetActive(false);
		if (OnTrigger != null)
		{
			OnTrigger(this);
		}
	}

	public void MoveOnSpline(float pProgress)
	{
		float cSpeed = 10f;

		Vector3 targetPos = iTween.PointOnPath(_path, pProgress);
		Vector3 nextPos = Vector3.Lerp(transform.position, targetPos, Time.fixedDeltaTime * cSpeed);
		float dist = Vector3.Distance(targetPos, transform.position);

		// Gaps over 0.1 snap straight to the path point; smaller ones are eased, moving
		// fixedDeltaTime * 10 of the remaining distance, so with a 0.02 step it closes 20% of the
		// gap.
		if (dist > 0.1f)
		{
			transform.position = targetPos;
		}
		else
		{
			transform.position = nextPos;
		}
	}

	public void MoveAndRotateOnSpline(float pProgress)
	{
		MoveOnSpline(pProgress);

		Vector3 nexPos = iTween.PointOnPath(_path, pProgress + 0.001f);

		// Faces a point 0.001 further along the path, then turns 90 degrees about its own up axis
		// so the negative right axis, which Move and the trail fly along, points along the path.
		transform.LookAt(nexPos, Vector3.up);
		transform.Rotate(Vector3.up, 90f);
	}

	public void Update()
	{
		if (statemachine != null)
		{
			statemachine.Update();
		}
	}

	public void FixedUpdate()
	{
		if (statemachine != null)
		{
			statemachine.FixedUpdate();
		}
	}

	public void Move()
	{
		moveSpeed = 2800;
		// Speed is forced to 2800 and scaled by 0.001, giving 2.8 units per second; at 60 frames
		// per second that is about 0.047 units per frame.
		transform.position += transform.right * -1 * moveSpeed * (Time.deltaTime * .001f);
	}

	public virtual void AnimateOnSpline(float pProgress)
	{
		if(type == ClusterSpawnPoint.ClusterType.Normal || type == ClusterSpawnPoint.ClusterType.DoubleNormal || type == ClusterSpawnPoint.ClusterType.TrippleNormal)
		{
			// Normal cluster types face along the path; the rotating types instead spin with
			// progress, so progress 0.5 with a rotationSpeed of 720 gives an x angle of -360.
			MoveAndRotateOnSpline(pProgress);
		}
		else
		{
			MoveOnSpline(pProgress);
			transform.eulerAngles = new Vector3(pProgress * -rotationSpeed, 270, 0);
			transform.Rotate(Vector3.up, 90f);
		}
	}

	public virtual void OnBecameInvisible()
	{
		// Only a released, unfinished rocket fails, so an unreleased rocket going off screen is
		// ignored and OnFailed fires at most once per boot.
		if (isReleased && !isFinished)
		{
			SetColliders(false);
			isFinished = true;
			if (OnFailed != null)
			{
				OnFailed(this);
			}
		}
	}

	public void OnTriggerEnter2D(Collider2D pCollider)
	{
		if(pCollider.gameObject.tag == "OutsideWall")
		{
			OnBecameInvisible();
		}
		
		if(pCollider.gameObject.tag == "Cluster")
		{
			Cluster cluster = pCollider.gameObject.GetComponent<Cluster>();
			// clusterSize is stored before OnSuccess runs so listeners can read the hit result.
			clusterSize = cluster.Hit();

			// Only the collider on this object is disabled, which stops further trigger hits on
			// it.
			GetComponent<Collider2D>().enabled = false;
			isFinished = true;
			isCollided = true;

			if(gl.blockActive.levelMin == 98)
			{
				Vector3 epos = pCollider.transform.position;
				epos.z = 0f;

				GameObject go = ResourcePool.Fetch("Cluster Explosion 1", epos, Quaternion.identity);
				go.GetComponent<ClusterExplosion>().Run(clusterSize);

				// Explosions two and three are offset from the first by a random point within 0.12
				// units.
				Vector3 epos2 = epos + (Random.insideUnitSphere * .12f);
				go = ResourcePool.Fetch("Cluster Explosion 2", epos2, Quaternion.identity);
				go.GetComponent<ClusterExplosion>().Run(clusterSize);

				Vector3 epos3 = epos + (Random.insideUnitSphere * .12f);
				go = ResourcePool.Fetch("Cluster Explosion 3", epos3, Quaternion.identity);
				go.GetComponent<ClusterExplosion>().Run(clusterSize);
			}
			else
			{
				Vector3 epos = pCollider.transform.position;
				epos.z = 2f;
				// The integer overload of Random.Range excludes its upper bound, so one of
				// explosions 1 to 3 is picked.
				GameObject go = ResourcePool.Fetch("Cluster Explosion " + Random.Range(1, 4), epos, Quaternion.identity);
				go.GetComponent<ClusterExplosion>().Run(clusterSize);
			}

			if (OnSuccess != null)
			{
				OnSuccess(this);
			}
		}
	}

	public void SetColliders(bool enabled)
	{
		Collider2D[] colliders = GetComponentsInChildren<Collider2D>();
		foreach(Collider2D col in colliders)
		{
			col.enabled = enabled;
		}
	}

	void OnDrawGizmos()
	{
		if (!Application.isPlaying)
		{
			Gizmos.color = Color.yellow;

			Gizmos.DrawWireSphere(transform.position, 0.06f);
		}

		Gizmos.color = isFocused ? Color.green : Color.red;
		// The line marks the flight direction, two units along the negative right axis, green when
		// focused and red otherwise.
		Gizmos.DrawLine(transform.position, transform.position + (transform.right * -1 * 2f));
	}

	public void MakePixelPerfect()
	{
		foreach(UIWidget sprite in sprites)
		{
			sprite.MakePixelPerfect();
		}
	}
}
