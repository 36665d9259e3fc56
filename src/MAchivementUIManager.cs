/*
 * Shows achievements in two forms: a queued pop-up for each newly earned achievement, and a paged
 * wall listing all 50. Both read a snapshot of AchievementManager.AchievementList copied into
 * DebugData records, and draw rows through ListGoClass, which wraps one bar with its texts, cups
 * and greyed-out overlay. Pop-ups are queued, drained one at a time by FixedUpdate, and closed 3 s
 * later by CleanOneInfoJob. The wall pages by tweening among three containers, then MoveFinish
 * redraws them and snaps back to the middle one. FixedUpdate also polls GameFifo while the reward
 * and switch-game wait flags are set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MAchivementUIManager : MonoBehaviour {
      /// <summary>
      /// Also acts as the busy flag: FixedUpdate opens the next pop-up only when this is null, and
      /// Unity's null check turns true once CleanOneInfoJob destroys it.
      /// </summary>
      public GameObject mInfoUI; // 成就獲得介面
      public GameObject mUI; // 成就列表
      /// <summary>
      /// Parent of the three page containers; the tween moves it and MoveFinish snaps it back to
      /// cPage2Y.
      /// </summary>
      private GameObject mScrollList;

      /// <summary>
      /// Local y of the scroll parent: cPage1Y brings the previous-page container into view,
      /// cPage2Y the current one, cPage3Y the next one.
      /// </summary>
      private const float cPage1Y=-119.4753f;
      private const float cPage2Y=0f;
      private const float cPage3Y=120.2697f;
      /// <summary>
      /// Paging lock in seconds, a little longer than the 0.5 s page tween; FixedUpdate counts
      /// mWaitTIme down from it to 0.
      /// </summary>
      private const float cMoveTime=0.6f;
      private const int cPageCount=8; // 每頁顯示幾列
      /// <summary>
      /// Also the number of DebugData records copied, so AchievementList must hold at least this
      /// many entries; 50 rows at 8 per page give the 7 pages labelled "/ 7".
      /// </summary>
      private const int cMaxList=50; // 最多幾個奬牌

      /// <summary>
      /// Current wall page, 0 to 6; ShowPage clamps it into that range.
      /// </summary>
      private int mNowPageIndex;
      /// <summary>
      /// Rows of the previous, current and next page containers, eight each; rebuilt every time
      /// OpenListUI creates a wall.
      /// </summary>
      private ListGoClass[] mPage1ListGo=null; // 分頁容器;
      private ListGoClass[] mPage2ListGo=null; // 分頁容器;
      private ListGoClass[] mPage3ListGo=null; // 分頁容器;
      /// <summary>
      /// Snapshot of the achievement list, indexed by achievement ID minus 1; rebuilt by CheckData
      /// and ShowAllInfo.
      /// </summary>
      private DebugData[] mDebugData=null;
      private TextMesh mPageTEXT;
      /// <summary>
      /// 總積分
      /// </summary>
      private TextMesh mTitleTEXT;
      /// <summary>
      /// 聚合平台積分
      /// </summary>
      private TextMesh mTotalIntegrationPlatformTEXT;

      /// <summary>
      /// Set by ShowAllInfo to tell FixedUpdate to drain mInfoWait; cleared when the queue empties
      /// or the jobs are cleaned.
      /// </summary>
      private bool mShowInfo=false;
      /// <summary>
      /// Boxed int indices into mDebugData waiting to be shown as pop-ups; created in Start, so
      /// AddInfoJob needs Start to have run.
      /// </summary>
      public Queue mInfoWait=null;
      private uint mBtnColor=0x583926;
      private uint mTitleColor=0x772345;
      private uint mText1Color=0x264b71;
      private uint mText2Color=0x2a2f34;
      /// <summary>
      /// Greyed-out bar template found in the wall prefab, which each ListGoClass clones. It stays
      /// null until a wall has been opened, so pop-up rows built before then get no overlay.
      /// </summary>
      private GameObject mDisableGo;
      /// <summary>
      /// Count of earned achievements shown in the wall title.
      /// </summary>
      private int mFinishData=0;
      /// <summary>
      /// Remaining paging lock in seconds; ToPageGO ignores calls until this is back to exactly 0.
      /// </summary>
      private float mWaitTIme=0;
      /// <summary>
      /// 表示現在正在等待積分的取得
      /// </summary>
      public static bool IsWaitRewardPointResult = false;
      /// <summary>
      /// 表示現在正等待 SwitchGeme 的回傳結果
      /// </summary>
      public bool IsWaitSwitchGameResult = false;
      /// <summary>
      /// 表示是否等待玩家放開X鍵
      /// </summary>
      public bool IsWaitXButtonRelease = false;
	
	  public GUISkin pSkin;
	
	  /// <summary>
	  /// Set in Start to the last started instance; Instance() returns null before that, so
	  /// GetSingleAchievement needs an instance to have started.
	  /// </summary>
	  private static MAchivementUIManager Self=null;
	  public static MAchivementUIManager Instance()
	  {
		return Self;
	  }
	
      // Use this for initialization
      void Start () {
		Self = this;
        mInfoWait=new Queue();
      }
      // Update is called once per frame
      void FixedUpdate () {

          // Pop-ups are shown one at a time. While one is on screen this returns early, which also
          // skips the lock countdown and the result polling below for that tick.
          if(mShowInfo)
          {
              if(mInfoUI!=null)
                  return;
              OpenInfoInGame((int)mInfoWait.Dequeue()); // 顯示現在正在隊例裡的檔案
              if(mInfoWait.Count==0)
                  mShowInfo=false;
          }
          // Counts the paging lock down; the clamp makes it land on exactly 0, which ToPageGO
          // waits for.
          mWaitTIme-=Time.deltaTime;
          if(mWaitTIme<0f)
              mWaitTIme=0f;
          // Polls every tick until SetRewardPoint sees a non-negative value.
          if (IsWaitRewardPointResult)
          {
              SetRewardPoint();
          }
          if (IsWaitSwitchGameResult)
          {
              // An empty message means no reply yet, so waiting continues.
              if (string.IsNullOrEmpty(GameFifo.sSwitchGameResultMessage))
              {
                  return;
              }
              // Reply "0" clears the message and exits the game; any other reply ends the wait but
              // leaves the message in GameFifo.
              if (string.Compare(GameFifo.sSwitchGameResultMessage, "0") == 0)
              {
                  GameFifo.sSwitchGameResultMessage = string.Empty;
                  GlobalSetting.ExitGame();
              }
              else
              {
                  this.IsWaitSwitchGameResult = false;
              }
          }

      }
      /// <summary>
      /// Refreshes mDebugData and mFinishData from the first cMaxList entries of
      /// AchievementManager.AchievementList, each cast to AchievementData, so the wall's rows and
      /// title reflect the current state.
      /// </summary>
      private void CheckData()
      {
          ArrayList ach=AchievementManager.CheckAchievement();
          mFinishData=0;
          mDebugData=new DebugData[cMaxList];
          for (int i = 0; i < cMaxList; i++)
          {
              mDebugData[i]=new DebugData();
              mDebugData[i].mText1=(AchievementManager.AchievementList[i]as AchievementData).Name;
              mDebugData[i].mText2=(AchievementManager.AchievementList[i]as AchievementData).Description;
              mDebugData[i].mCupType=(AchievementManager.AchievementList[i]as AchievementData).Kind;
              mDebugData[i].mFinish=(AchievementManager.AchievementList[i]as AchievementData).IsGet;
              if(mDebugData[i].mFinish)
                  mFinishData++;
          }
      }
      // 把成就加入到清單裡
      public void AddInfoJob(int iIndex)
      {
          // Only queues; nothing shows until ShowAllInfo sets mShowInfo. A duplicate index is
          // queued again and shown twice.
          mInfoWait.Enqueue(iIndex);
      }
      // 清空待顯示清單
      public void CleanInfoJob()
      {
          // Drops the pop-up on screen and everything still queued.
          mShowInfo=false;
          if(mInfoUI!=null)
              Destroy(mInfoUI);
          mInfoWait.Clear();
      }
      // 清空待顯示清單
      public void CleanOneInfoJob()
      {
          // Closes the current pop-up only; with jobs still queued mShowInfo stays set, so the
          // next FixedUpdate opens the next one.
          if(mInfoUI!=null)
              Destroy(mInfoUI);
          if(mInfoWait.Count==0)
              mShowInfo=false;
      }
       // 把通關看到的成就顯示出來
      public void ShowAllInfo()
      {
        // Does nothing when achievements are off globally or nothing is queued. Otherwise it
        // re-copies the achievement data so pop-ups use the latest names and states, then lets
        // FixedUpdate drain the queue.
        if(!GlobalSetting.sUseAchivment) return;
        Debug.Log("TOBI ShowAllInfo");
        if(mInfoWait.Count==0)
            return;
        mDebugData=null;
          mDebugData=new DebugData[cMaxList];
          for (int i = 0; i < cMaxList; i++)
          {
              mDebugData[i]=new DebugData();
              mDebugData[i].mText1=(AchievementManager.AchievementList[i]as AchievementData).Name;
              mDebugData[i].mText2=(AchievementManager.AchievementList[i]as AchievementData).Description;
              mDebugData[i].mCupType=(AchievementManager.AchievementList[i]as AchievementData).Kind;
              mDebugData[i].mFinish=(AchievementManager.AchievementList[i]as AchievementData).IsGet;
              if(mDebugData[i].mFinish)
                  mFinishData++;
          }
          mShowInfo=true;
      }
      // 顯示所有在隊列裡的成就
      private void OpenInfoInGame(int iIndex)
      {
        if(mInfoUI!=null)
            return;
        mInfoUI=Instantiate(Resources.Load("AchievementUI/Achivement"))as GameObject;
        // The pop-up starts at zero scale and grows to full size with an elastic 1.5 s tween.
        mInfoUI.transform.localScale = new Vector3(0f, 0f, 1f);
        // The pop-up row gets a fresh ListGoClass, including its own Cup_Copper copy; these are
        // children of mInfoUI and are destroyed with it.
        ListGoClass bar=new ListGoClass(mInfoUI.transform.FindChild("Page_B/Achive_Bar1").gameObject,mDisableGo);
        // Only pop-up rows put the extra cup on layer "a1".
        bar.mCup4.layer=LayerMask.NameToLayer("a1");
        // Passes iFinish true, so the row shows the earned cup for its type rather than the locked
        // look.
        ShowList(bar,mDebugData[iIndex].mText1,mDebugData[iIndex].mText2,mDebugData[iIndex].mCupType,true);
        iTween.ScaleTo(mInfoUI, iTween.Hash("x", 1f, "y", 1f, "easeType", "easeOutElastic", "loopType", "none", "time", 1.5f));
        // 3 s on screen in total, half of it taken by the scale-in; a close still pending from an
        // earlier pop-up is dropped.
        CancelInvoke("CleanOneInfoJob");
        Invoke("CleanOneInfoJob", 3f);
      }
      // 開啟成就牆
      public void OpenListUI()
      {
        // Pop-ups are closed and their queue emptied first. CheckData runs even when a wall is
        // already open, and in that case the method then returns without redrawing.
        if(!GlobalSetting.sUseAchivment) return;
        if(mInfoUI!=null)
            CleanInfoJob();
        CheckData();
        if(mUI!=null)
            return;
        mNowPageIndex=0;
          // Every FindChild path below must exist in the prefab; a missing child returns null, and
          // using .gameObject or GetComponent on it throws.
          mUI=Instantiate(Resources.Load("AchievementUI/Achivement_System"))as GameObject;
          mDisableGo=mUI.transform.FindChild("Page_A/PageGroup/Achive_Bar_Off").gameObject;
          Camera mCamera1=mUI.transform.FindChild("Achive_Camera").GetComponent<Camera>();
          // Fixed aspects of 16:9 and 32:9 for the two wall cameras, whatever the screen shape.
          mCamera1.aspect=16f/9f;
          Camera mCamera2=mUI.transform.FindChild("Achive_Camera2").GetComponent<Camera>();
          mCamera2.aspect=32f/9f;
          mScrollList=mUI.transform.FindChild("Page_A/PageGroup").gameObject;
          mTitleTEXT=mUI.transform.FindChild("TextGO/TitleText").GetComponent<TextMesh>();
          // The "/ 50" matches cMaxList.
          mTitleTEXT.text="目前达成的成就  "+mFinishData.ToString()+" / 50";
          mUI.transform.FindChild("TextGO/TitleText").GetComponent<M3DTEXT>().SetTextColor(mTitleColor);

          mUI.transform.FindChild("TextGO/BtnText1").GetComponent<M3DTEXT>().SetTextColor(mBtnColor);

          mUI.transform.FindChild("TextGO/BtnText2").GetComponent<M3DTEXT>().SetTextColor(mBtnColor);
          mUI.transform.FindChild("TextGO/BtnText3").GetComponent<M3DTEXT>().SetTextColor(mBtnColor);
          mPageTEXT=mUI.transform.FindChild("TextGO/BtnText4").GetComponent<TextMesh>();
          mUI.transform.FindChild("TextGO/BtnText4").GetComponent<M3DTEXT>().SetTextColor(mBtnColor);
          mUI.transform.FindChild("TextGO/BtnText5").GetComponent<M3DTEXT>().SetTextColor(mBtnColor);
          mUI.transform.FindChild("TextGO/BtnText6").GetComponent<M3DTEXT>().SetTextColor(mBtnColor);
          mTotalIntegrationPlatformTEXT=mUI.transform.FindChild("TextGO/BtnText7").GetComponent<TextMesh>();
          mUI.transform.FindChild("TextGO/BtnText7").GetComponent<M3DTEXT>().SetTextColor(mBtnColor);
          // Builds 24 rows in all; each one clones mDisableGo and adds a Cup_Copper instance under
          // its bar.
          mPage1ListGo=new ListGoClass[cPageCount]{
              new ListGoClass(mUI.transform.FindChild("Page_A/PageGroup/PageGroup1/Achive_Bar1").gameObject,mDisableGo),
              new ListGoClass(mUI.transform.FindChild("Page_A/PageGroup/PageGroup1/Achive_Bar2").gameObject,mDisableGo),
              new ListGoClass(mUI.transform.FindChild("Page_A/PageGroup/PageGroup1/Achive_Bar3").gameObject,mDisableGo),
              new ListGoClass(mUI.transform.FindChild("Page_A/PageGroup/PageGroup1/Achive_Bar4").gameObject,mDisableGo),
              new ListGoClass(mUI.transform.FindChild("Page_A/PageGroup/PageGroup1/Achive_Bar5").gameObject,mDisableGo),
              new ListGoClass(mUI.transform.FindChild("Page_A/PageGroup/PageGroup1/Achive_Bar6").gameObject,mDisableGo),
              new ListGoClass(mUI.transform.FindChild("Page_A/PageGroup/PageGroup1/Achive_Bar7").gameObject,mDisableGo),
              new ListGoClass(mUI.transform.FindChild("Page_A/PageGroup/PageGroup1/Achive_Bar8").gameObject,mDisableGo)
          };
          mPage2ListGo=new ListGoClass[cPageCount]{
              new ListGoClass(mUI.transform.FindChild("Page_A/PageGroup/PageGroup2/Achive_Bar1").gameObject,mDisableGo),
              new ListGoClass(mUI.transform.FindChild("Page_A/PageGroup/PageGroup2/Achive_Bar2").gameObject,mDisableGo),
              new ListGoClass(mUI.transform.FindChild("Page_A/PageGroup/PageGroup2/Achive_Bar3").gameObject,mDisableGo),
              new ListGoClass(mUI.transform.FindChild("Page_A/PageGroup/PageGroup2/Achive_Bar4").gameObject,mDisableGo),
              new ListGoClass(mUI.transform.FindChild("Page_A/PageGroup/PageGroup2/Achive_Bar5").gameObject,mDisableGo),
              new ListGoClass(mUI.transform.FindChild("Page_A/PageGroup/PageGroup2/Achive_Bar6").gameObject,mDisableGo),
              new ListGoClass(mUI.transform.FindChild("Page_A/PageGroup/PageGroup2/Achive_Bar7").gameObject,mDisableGo),
              new ListGoClass(mUI.transform.FindChild("Page_A/PageGroup/PageGroup2/Achive_Bar8").gameObject,mDisableGo)
          };
          mPage3ListGo=new ListGoClass[cPageCount]{
              new ListGoClass(mUI.transform.FindChild("Page_A/PageGroup/PageGroup3/Achive_Bar1").gameObject,mDisableGo),
              new ListGoClass(mUI.transform.FindChild("Page_A/PageGroup/PageGroup3/Achive_Bar2").gameObject,mDisableGo),
              new ListGoClass(mUI.transform.FindChild("Page_A/PageGroup/PageGroup3/Achive_Bar3").gameObject,mDisableGo),
              new ListGoClass(mUI.transform.FindChild("Page_A/PageGroup/PageGroup3/Achive_Bar4").gameObject,mDisableGo),
              new ListGoClass(mUI.transform.FindChild("Page_A/PageGroup/PageGroup3/Achive_Bar5").gameObject,mDisableGo),
              new ListGoClass(mUI.transform.FindChild("Page_A/PageGroup/PageGroup3/Achive_Bar6").gameObject,mDisableGo),
              new ListGoClass(mUI.transform.FindChild("Page_A/PageGroup/PageGroup3/Achive_Bar7").gameObject,mDisableGo),
              new ListGoClass(mUI.transform.FindChild("Page_A/PageGroup/PageGroup3/Achive_Bar8").gameObject,mDisableGo)
          }; 
          // Same x as the tween targets; cPage2Y puts the middle container in view.
          mScrollList.transform.localPosition=new Vector3(-654.4727f, cPage2Y, 0);
          // Fills all three containers for page 0.
          ShowPage();
          // The page label is 1-based: index 0 shows "1 / 7".
          mPageTEXT.text=(mNowPageIndex+1).ToString()+" / 7";
          // -1 stays shown until GameFifo reports a non-negative reward point; the request is sent
          // next and FixedUpdate polls for the answer through SetRewardPoint.
          mTotalIntegrationPlatformTEXT.text = "-1";
          GameFifo.SendMsg("GetRewardPoint");
          IsWaitRewardPointResult = true;
      }
      /// <summary>
      /// 設置目前的獎勵積分
      /// 呼應客戶端取得豆子
      /// </summary>
      public void SetRewardPoint()
      {
          // Without an open wall it returns and leaves IsWaitRewardPointResult set, so polling
          // resumes if a wall is opened again. A negative value keeps "-1" and keeps waiting; 120,
          // for example, shows "120" and ends the wait.
          if (this.mUI == null)
          {
              return;
          }
          if (GameFifo.iGetRewardPoint < 0)
          {
              this.mTotalIntegrationPlatformTEXT.text = "-1";
          }
          else
          {
              this.mTotalIntegrationPlatformTEXT.text = string.Empty + GameFifo.iGetRewardPoint;
              IsWaitRewardPointResult = false;
          }
      }
      /// <summary>
      /// 關掉成就牆介面
      /// </summary>
      public void CloseListUI()
      {
          // Only destroys the wall; the next OpenListUI rebuilds the rows, resets the page index
          // and sets the reward wait again.
          if(mUI!=null)
            Destroy(mUI.gameObject);
      }
      // GO到下一頁
      public void ToPageGO(int iDirection)
      {
          // iDirection 1 goes to the previous page (tween to cPage1Y), -1 to the next page (cPage3Y).
          // Any other value only restarts the lock and redraws the page text.
          if(mWaitTIme!=0)
            return;
          // Drops any handler left from an earlier page move so MoveFinish is attached once.
          if(iTween.sFinishEven!=null)
              iTween.sFinishEven=null;
          // The lock and MoveFinish are set before the edge checks, so a move past page 1 or page
          // 7 still locks paging for cMoveTime and leaves MoveFinish attached.
          mWaitTIme=cMoveTime;
          iTween.sFinishEven+=MoveFinish;
          if(iDirection==1)
          {
              if(mNowPageIndex==0)
                  return;
              iTween.MoveTo(mScrollList,iTween.Hash("Position",new Vector3(-654.4727f,cPage1Y,0),
                  "easeType","easeOutElastic","loopType","none","time", 0.5f));
              // The index changes now, but rows are redrawn only in MoveFinish.
              mNowPageIndex--;
          }
          else if(iDirection==-1)
          {
              if(mNowPageIndex==6)
                  return;
              iTween.MoveTo(mScrollList, iTween.Hash("Position", new Vector3(-654.4727f, cPage3Y, 0), 
                  "easeType", "easeOutElastic", "loopType", "none", "time", 0.5f));
              mNowPageIndex++;
          }
          mPageTEXT.text=(mNowPageIndex+1).ToString()+" / 7";
      }
      // 移動成就牆完成，換頁
      private void MoveFinish()
      {
        // Redraws all three containers for the new index and detaches itself. It then snaps the
        // parent back to cPage2Y, so the middle container, now holding the page that was scrolled
        // into view, takes its place.
        ShowPage();
          iTween.sFinishEven=null;
          if (mScrollList != null)
          {
              Debug.Log("移動結束跳回");
              mScrollList.transform.localPosition = new Vector3(-654.4727f, cPage2Y, 0);
          }
      }
      // 關閉容器
      // 參數：容器
      private void CloseOneList(ListGoClass iList)
      {
          // Hides the whole row, including its cups and overlay.
          iList.mGO.SetActiveRecursively(false);
      }
      // 顯示一容器
      // 參數：容器、標題、內容、成就類型、有無獲得成就
      private void ShowList(ListGoClass iList, string iText1, string iText2, int iCupType,bool iFinish)
      {
          // A row without its Text1a mesh is left untouched.
          if (iList.mText1 == null) return;
          iList.mGO.SetActiveRecursively(true);
          iList.mText1.text = iText1;
          iList.mText1.characterSize = 1.4f;
          iList.mText2.text=iText2;
          iList.mText2.characterSize = 1.1f;
          // Starts with cups 1, 2 and 4 on and cup 3 off; the branches below turn off all but the
          // one for the type.
          iList.mCup1.SetActiveRecursively(true);
          iList.mCup2.SetActiveRecursively(true);
          iList.mCup3.SetActiveRecursively(false);
          iList.mCup4.SetActiveRecursively(true);
          // For a row not yet earned the type is forced to 3, but the type branches need iFinish,
          // so none runs. Only mCup3 stays on, with the grey overlay and grey text.
          if(!iFinish)
            iCupType=3;
          // Earned: type 1 keeps only mCup1, type 2 only mCup2, type 3 only mCup4; any other type
          // leaves mCup1, mCup2 and mCup4 all on.
          if(iCupType==1&&iFinish)
          {
              iList.mCup2.SetActiveRecursively(false);
              iList.mCup4.SetActiveRecursively(false);
          }
          else if(iCupType==2&&iFinish)
          {
              iList.mCup1.SetActiveRecursively(false);
              iList.mCup4.SetActiveRecursively(false);
          }
          else if(iCupType==3&&iFinish)
          {
              iList.mCup1.SetActiveRecursively(false);
              iList.mCup2.SetActiveRecursively(false);
          }
          if(!iFinish)
          {
              iList.mCup4.SetActiveRecursively(false);
              iList.mCup1.SetActiveRecursively(false);
              iList.mCup2.SetActiveRecursively(false);
              iList.mCup3.SetActiveRecursively(true);
              iList.mDisableGo.SetActiveRecursively(true);
              iList.mBG.active=true;
              iList.mBG.transform.FindChild("Text1a").GetComponent<M3DTEXT>().SetTextColor(0x5D5D5D);
              iList.mBG.transform.FindChild("Text1b").GetComponent<M3DTEXT>().SetTextColor(0x434343);
          }
          else
          {
              // Earned rows get the normal text colours back and their overlay hidden, undoing a
              // greyed-out state left from an earlier page.
              iList.mBG.transform.FindChild("Text1a").GetComponent<M3DTEXT>().SetTextColor(mText1Color);
              iList.mBG.transform.FindChild("Text1b").GetComponent<M3DTEXT>().SetTextColor(mText2Color);
              iList.mBG.active=true;
              if(iList.mDisableGo!=null)
                  iList.mDisableGo.SetActiveRecursively(false);
          }
      }

	  /// <summary>
	  /// Each achievement returned by CheckAchievement is queued by ID minus 1, so ID 1 maps to
	  /// mDebugData[0]. If any are found, ShowAllInfo starts the pop-ups; if none are,
	  /// CleanOneInfoJob closes whatever pop-up is on screen.
	  /// </summary>
	  public static void GetSingleAchievement()
	  {
        ArrayList ach=AchievementManager.CheckAchievement();
        foreach (AchievementData a in ach)
        {
            Debug.Log("Get Achievement! Name:" + a.Name + "  Description:" + a.Description);
            Instance ().AddInfoJob (a.ID - 1);
        }
        if (ach.Count != 0) 
		{
			Instance ().ShowAllInfo ();		
		}
		else 
		{
			Instance ().CleanOneInfoJob();		
		}
	  }
      // 顯示每一頁
      private void ShowPage()
      {
          Debug.Log("TOBI mNowPageIndex=" + mNowPageIndex);
          int first, last;
          int bar = 0;
          // Clamps the index to 0..6 before any slice is computed.
          if (mNowPageIndex > 6)
          {
              mNowPageIndex = 6;
          }
          else if (mNowPageIndex < 0)
          {
              mNowPageIndex = 0;
          }
          // The previous container is filled only from the second page on; index 2, for example,
          // fills it with achievements 8..15. On the first page it keeps whatever it last showed.
          if(mNowPageIndex!=0) // 如果現在不是第一頁
          {
              Debug.Log("TOBI 處理第1頁面容器");
              first=(mNowPageIndex-1)*cPageCount; // 顯現在這頁的成就
              last=first+cPageCount-1;
              bar=0;
              for(int i=first;i<=last;i++)
              {
                  ShowList(mPage1ListGo[bar],mDebugData[i].mText1,mDebugData[i].mText2,mDebugData[i].mCupType,mDebugData[i].mFinish);
                  bar++;
              }
          }
          // Current page: index 3, for example, gives 24..31. All eight rows are hidden first, so
          // a short page shows only its own rows.
          first=mNowPageIndex*cPageCount;
          last=first+cPageCount-1;
          if(last>cMaxList-1)
              last=cMaxList-1;
          bar=0;
          for (int j = 0; j < cPageCount; j++)
              CloseOneList(mPage2ListGo[j]);
          // On the last page this gives 48..49, the same slice the clamp above already produced.
          if(mNowPageIndex==6)
          {
              first=cMaxList-2;
              last=cMaxList-1;
          }
          for(int i=first;i<=last;i++)
          {
              Debug.Log("TOBI 處理第2頁面容器");
              ShowList(mPage2ListGo[bar], mDebugData[i].mText1, mDebugData[i].mText2, mDebugData[i].mCupType, mDebugData[i].mFinish);
              bar++;
          }
          // The index is at most 6 here, so this test always passes and the next container is
          // always redrawn.
          if (mNowPageIndex != cMaxList - 1) // 如果現在不是最後一頁
          {
              // Example: index 5 gives 48..55, clamped to 48..49; index 6 gives first=56 > 49, so the
              // loop is skipped and every next-page bar stays hidden.
              first = (mNowPageIndex + 1) * cPageCount;
              last = first + cPageCount - 1;
              if(last>cMaxList-1)
              last=cMaxList-1;
              bar = 0;
              for (int j = 0; j < cPageCount; j++)
                  CloseOneList(mPage3ListGo[j]);
              for (int i = first; i <= last; i++)
              {
                  Debug.Log("TOBI 處理第3頁面容器");
                  ShowList(mPage3ListGo[bar], mDebugData[i].mText1, mDebugData[i].mText2, mDebugData[i].mCupType, mDebugData[i].mFinish);
                  bar++;
              }
          }
      }
    void OnGUI()
    {	
    }
 }

 // 一列類別
 public class ListGoClass
 {
     public GameObject mGO; // 容器物件
     public TextMesh mText1; // 標題
     public TextMesh mText2; // 內文
     public GameObject mCup1; // 銅杯
     public GameObject mCup2; // 銀杯
     public GameObject mCup3; // bar
     public GameObject mCup4; // 金杯
     /// <summary>
     /// Same object as mGO; ShowList toggles and recolours through it.
     /// </summary>
     public GameObject mBG; // 有無獲得成就
     /// <summary>
     /// Null when the constructor got no template.
     /// </summary>
     public GameObject mDisableGo; // barr
     /// <summary>
     /// Same values as the manager's colours for earned rows.
     /// </summary>
     private uint mText1Color=0x264b71;
     private uint mText2Color=0x2a2f34;
     /// <summary>
     /// Binds the bar's Text1a/Text1b meshes and three cup children. It adds a Cup_Copper instance
     /// as mCup4, scaled 1000 by 1000 at a fixed local offset, and sets the default text colours.
     /// When a template is given, it clones it under the bar one unit along z, hidden. Each call
     /// creates new objects under iGo.
     /// </summary>
     public ListGoClass(GameObject iGo, GameObject iDisableGo)
     {
         mGO=iGo;
         mText1=iGo.transform.FindChild("Text1a").GetComponent<TextMesh>();
         mText2=iGo.transform.FindChild("Text1b").GetComponent<TextMesh>();
         mCup1=iGo.transform.FindChild("Achive_Cup_C").gameObject;
         mCup2=iGo.transform.FindChild("Achive_Cup_B").gameObject;
         mCup3=iGo.transform.FindChild("Achive_Cup_A").gameObject;
         mCup4=Object.Instantiate(Resources.Load("AchievementUI/Cup_Copper"))as GameObject;
         mCup4.transform.parent=iGo.transform;
         mCup4.transform.localScale=new Vector3(1000, 1000, 1);
         mCup4.transform.localPosition=new Vector3(23.61391f, 0, 14.16531f);
         mBG=iGo;
         iGo.transform.FindChild("Text1a").GetComponent<M3DTEXT>().SetTextColor(mText1Color);
         iGo.transform.FindChild("Text1b").GetComponent<M3DTEXT>().SetTextColor(mText2Color);
         if(iDisableGo!=null)
         {
             mDisableGo=Object.Instantiate(iDisableGo)as GameObject;
             mDisableGo.transform.parent=iGo.transform;
             mDisableGo.transform.localPosition=new Vector3(0, 0, 1);
             mDisableGo.transform.localScale=new Vector3(1, 1, 1);
             mDisableGo.SetActiveRecursively(false);
         }
     }
 }

 /// <summary>
 /// One achievement's displayed data: name, description, cup type and whether it is earned; the
 /// strings start empty.
 /// </summary>
 public class DebugData
 {
     public string mText1=string.Empty;
     public string mText2=string.Empty;
     public int mCupType; // 成就類型
     public bool mFinish; // 有無獲得成就
     public DebugData(){}
 }
