/*
 * Flies an arrow from where it is fired toward a target on a path that drops and drifts with the
 * wind read at launch, then reacts to what it touches. Fire sets up the flight and sets the status
 * to flying. While the status stays 1, Update moves the arrow in small steps each frame. Trigger
 * contacts and SetParticle end the flight by setting status 2 and scheduling destruction. Hits on
 * an opposing player go through the owner's PlayerData, and in diamond mode a scoring hit by
 * player 1 scatters diamonds through AddDiamond.
 */
using UnityEngine;

public class ArrowData : MonoBehaviour {
	/// <summary>
	/// Static, so it is shared by every arrow: it sets how much flight time one second of frames
	/// covers, and with 1 each frame covers deltaTime.
	/// </summary>
	public static float FlySpeed = 1;

	public GameObject MyParent;			// 箭的主人
	public Camera cam;
	private TrailRenderer ArrowLineTrailRenderer;		// 箭的軌跡

	private int  ArrowStatus;			// 狀態 0未定 1飛行 2擊中 3掉到地下
	private Vector3 NowPosition;		// 當下箭的位置
	private Vector3 TargetPosition;		// 目標位置
	private Vector3 StartPosition;		// 出箭位置
	private float   FlyTime = 10;		// 飛行總時間
	private float   ThrowTime;			// 飛行時間計算
	private float   CamStopTime;		// 停止到射箭位置時間 (更新時間)
	private int WindSpeedX;				//風速X
	private int WindSpeedY;				//風速Y

	// Use this for initialization
	void Start () {
		SetVisabled(false);
	}
	
	public void Fire( Vector3 TargetPos) {
		// 設定當下風速
		WindSpeedX 	 = MainProcess.WindSpeedX;
		WindSpeedY 	 = MainProcess.WindSpeedY;
		
		ThrowTime 	 = 0;
		StartPosition = transform.position;
		TargetPosition = TargetPos;
		
		// 射箭後必需反應一下才會射出去                          
		float ds 		 = Vector3.Distance(StartPosition, TargetPosition) - 3;
		// Example: start and target 23 apart give ds 20 and a camera stop 20/10*0.8 = 1.6 seconds
		// from now.
		CamStopTime = Time.time + (ds/10*0.8f);

		// 表示是 Demo 模式，不用拉遠目標位置
		// Without an owner only this push is skipped; the flight below still starts.
		if(MyParent) {
			PlayerData pData = MyParent.GetComponent<PlayerData>();
			pData.StopEmptyCamTime = CamStopTime + 3;

			// Pushes the target past the aim point along the firing line by 50*(ds+3)/ds; with ds
			// 20 the full gap is 23, so the shift is 23*50/20 = 57.5 units.
			TargetPosition = TargetPosition + (TargetPosition-StartPosition)*50/ds;
			// From here on ds is the full distance, without the 3 taken off above.
			ds = Vector3.Distance(StartPosition, TargetPosition);
		}

		// Flight time grows by 0.08 per unit of distance, so ThrowTime/FlyTime in Update reaches 1
		// at the adjusted target.
		float ts = ds/10*0.8f;
		FlyTime = ts;

		// Destruction is scheduled 5 seconds after the planned flight time, however the flight
		// ends.
		Destroy(gameObject, ts + 5);

		transform.LookAt(TargetPosition);			// 面向目標
		transform.position = StartPosition;		// 出箭位置

		// If there are several trail renderers, the last one found is used.
		foreach(TrailRenderer item in gameObject.GetComponentsInChildren<TrailRenderer>())
			ArrowLineTrailRenderer = item;
		ArrowLineTrailRenderer.time = 1.0f;
		ArrowLineTrailRenderer.enabled = true;

		SetVisabled(true);
		ArrowStatus  = 1;
	}                 

	// 沒有物理碰撞器才會觸發
	void OnTriggerEnter(Collider other) {
		// 表示已經射中了
		if(ArrowStatus==2)
			return;

		// 地面
		if(other.gameObject.name=="GameBound") {
			Debug.LogWarning((MyParent ? MyParent.name : name) + " OnCollisionEnter GameBound");
			// SetParticle(0) sets status 2 but does not return, so the checks below still run for
			// this contact.
			SetParticle(0);
		}
		
		if(!(MyParent))
			return;

		PlayerData mData = MyParent.GetComponent<PlayerData>();
		if(!(mData))
			return;

		// 非欄位模式，玩家才會有鑽石
		if(mData.PlayID==1 && other.gameObject.name=="Diamond") {
			Debug.LogWarning(MyParent.name + " OnCollisionEnter Diamond");
			GameObject go = (GameObject)Instantiate(Resources.Load("ParticlePrefab/DiamondParticle"));
			go.transform.position = other.gameObject.transform.position;
			Destroy(other.gameObject, 0.2f);
			SetParticle(1);
			
			// 拿到鑽石加分
			SoundProcess.SoundPlay((int)ESoundFile.Sound, "DiamondBoom");
			// For each diamond hit, adds a random number from 0 to 9999 and a comma to the shared
			// result string.
			int ran 	= (int)(UnityEngine.Random.value * 10000);
			MainProcess.DiamondResult += ran+",";
			MainProcess.DiamondCount ++;
			
			return;
		}

		PlayerEvent enemy = null;
		enemy = other.gameObject.GetComponent<PlayerEvent>();
		
		if(!(enemy))
			return;
		if(!(enemy.MyParent))
			return;
		
		// 打到自己了
		if(MyParent.name == enemy.MyParent.name)
			return;
		
		// 真正物件
		if(mData.AttackEnemyPart==0)
			mData.AttackEnemyPart = enemy.Type;

		// 射到敵人，把射線關掉
		if(ArrowLineTrailRenderer)
			ArrowLineTrailRenderer.enabled = false;
		
		// Outside the Fighting step attackResult stays 0, so no diamonds are scattered.
		int attackResult=0;
		if(MainProcess.GameStep==EnumGameStep.Fighting) {
			attackResult = mData.ParseAttack(0);
		}

		SetParticle(1);
		
		if(MainProcess.IsDiamondMode
		   && attackResult==1
		   && mData.PlayID==1) {
			AddDiamond();
		}
	}

	// Update is called once per frame
	void Update () {
		if(ArrowStatus!=1)
			return;

		//原始資料
		Vector3 target = TargetPosition;
		//每個frame飛的距離
		float ds 		 = Time.deltaTime * FlySpeed;
		
		float dis=0;
		// 每一小段算完，向量才會對準目標(因為時間太長會有誤差)
		while(dis < ds) {
			// The frame's distance is split into steps of 0.05, and the last step is shortened: ds
			// 0.12 gives 0.05, 0.05, 0.02.
			float sSpd=0.05f;
		
			if(dis+sSpd > ds)
				sSpd = ds-dis;
			
			dis += sSpd;
			ThrowTime += sSpd;

			// 修正時間計算
			float atime = ThrowTime *0.3f;
			
			// 原始座標y，下降ax^2 (a=5)
			target.y = TargetPosition.y 	  		- atime*atime*5;
			target.x = TargetPosition.x - atime*2*WindSpeedX;
			target.z = TargetPosition.z - atime*1*WindSpeedY;

			// Lerp clamps t at 1, so after FlyTime the arrow follows the target point, which keeps
			// sinking as ThrowTime grows.
			Vector3 pos = Vector3.Lerp(StartPosition, target, ThrowTime/FlyTime);
			// Below y -5 the arrow counts as fallen (status 3) and is removed at once.
			if(pos.y< -5) {
				ArrowStatus = 3;
				Destroy(gameObject);
				return;
			}
			transform.LookAt(pos);
			
			RaycastHit hit;
			// 測試碰撞物件是否有打到自己或物件
			if(Physics.Linecast(transform.position, pos, out hit)) {
				PlayerEvent pEvent = null;
				pEvent = hit.collider.gameObject.GetComponent<PlayerEvent>();
				if(pEvent != null 
					&& pEvent.MyParent != null
					&& MyParent.name != pEvent.MyParent.name) {
					transform.position = pos;
					break;
				}
			}
			transform.position = pos;			// 更新
		}		
	}
	
	// 設定砸中敵人，或木頭的粒子
	private void SetParticle(int nType) {
		Vector3 pos	   = transform.localPosition;
		Quaternion qut = transform.rotation;
		
		GameObject go;
		if(nType==0) {
			// Type 0 copies a scene object as the ground effect; type 1 loads a prefab. Any other
			// value only ends the flight.
			Object obj = GameObject.Find("PlayerMoveParticle1");
			go = (GameObject)Instantiate(obj, pos, qut);
			go.particleEmitter.emit = true;
			Destroy(go, 3);
			// After a ground hit the arrow stays for 2 seconds before it is removed.
			Destroy(gameObject, 2);
			
			// 沒有撃中標記
			if(MainProcess.GameMode!=(int)EnumGameMode.EnumGameMode_Training)
				AchievementManager.AddVarCount("hit miss", 1);
		}
		else if(nType==1) {
			Object obj = Resources.Load("ParticlePrefab/AttactedParticle");
			go = (GameObject)Instantiate(obj, pos, qut);
			
			// 打到第一次會刪掉，要不然會還是可以在地上拿道具
			Destroy(gameObject, 0.2f);
		}
			
		// 關閉飛行
		ArrowStatus=2;
	}
	
	#region 外部函數呼叫
	// 開關箭的顯示
	public void SetVisabled(bool isShow) {
		gameObject.renderer.enabled = isShow;
	}
	
	// 砸中鑽石，噴鑽石出來
	public void AddDiamond() {
		Vector3 p0 = Vector3.zero;
		Vector3 p1 = Vector3.zero;
		Vector3 p2 = Vector3.zero;
		
		PlayerData pData = MyParent.GetComponent<PlayerData>();

		// Example: GameLevel 2 with a head punch gives 1+2+1 = 4 diamonds.
		int diamondCount = 1 + MainProcess.GameLevel;
		if(pData.IsPunchHead)
			diamondCount ++;

		for(int i=0; i<diamondCount; i++) {
			Object obj = Resources.Load("CharacterPerfab/Diamond");
			GameObject go = (GameObject)Instantiate(obj);
			Vector3 newPos  = transform.localPosition;
			go.name 				= "Diamond";
			go.transform.position = transform.position;

			// Up to 100 random tries per diamond for a spot at least 0.5 high and away from the
			// earlier diamonds: 0.6 for the second, 0.5 for the third and 0.4 for the fourth. From
			// the fifth on no spacing is checked. If every try fails, the diamond gets no target.
			for(var a=0; a<100; a++) {
				newPos = transform.position;
				newPos.x += Random.value*1.5f-0.75f;
				newPos.y += Random.value*1.5f-0.75f;
				// The z offset only goes forward, from 0 to 1.
				newPos.z += Random.value*1;
				
				Debug.Log("Diamond" + i + " pos=" + newPos);
				
				if(newPos.y<0.5f)
					continue;
				if(i==1 && Vector3.Distance(newPos, p0)<0.6f)
					continue;
				if(i==2 && (Vector3.Distance(newPos, p0)<0.5f
				   || Vector3.Distance(newPos, p1)<0.5f))
					continue;
				if(i==3 && (Vector3.Distance(newPos, p0)<0.4f
				   || Vector3.Distance(newPos, p1)<0.4f
				   || Vector3.Distance(newPos, p2)<0.4f))
					continue;
					
				DiamondMove dMove = go.GetComponent<DiamondMove>();
				dMove.TargetPosition = newPos;
				// Other levels keep the prefab's TargetRate.
				if(MainProcess.GameLevel==(int)EnumGameLevel.EnumGameLevel_Easy)
					dMove.TargetRate = 1.5f;	// easy
				else if(MainProcess.GameLevel==(int)EnumGameLevel.EnumGameLevel_Last)
					dMove.TargetRate = 1.25f;	// normal
				else if(MainProcess.GameLevel==(int)EnumGameLevel.EnumGameLevel_Hard)
					dMove.TargetRate = 1.0f;	// hard

				if(pData.IsPunchHead && i==0) {
					dMove.TargetRate += 0.5f;
				}
				
				// Only the first three positions are kept for the spacing checks.
				if(i==0)
					p0 = newPos;
				else if(i==1)
					p1 = newPos;
				else if(i==2)
					p2 = newPos;
				
				break;
			}
		}
	}
	#endregion	
}
