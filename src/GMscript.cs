/*
 * Runs a poker table screen in Unity: init builds eight PlayerGui seats, the board and coach GUI,
 * and finds scene objects, and the first Update calls gameRun. gameRun picks a mode from
 * Config.gameType: XML lessons through Xml2Gui, engine-driven hands through Engine2Gui, or quizzes
 * through PotOdds2GUI. Update then takes XElement events from the front of actionS and turns each
 * into animation, text or a bet prompt. The flags wait, waitForClick, handVisbile, animSmaphore
 * and an open options canvas hold the queue until coroutines or the user finish. The user's bet
 * buttons report back through callBack, and scores, chapters and settings are saved through
 * Config.serial.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using static Global.Enums;
using PokerBot;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using UnityEngine.SceneManagement;
using Action = Global.Enums.Action;

public class GMscript : MonoBehaviour
{
	/// <summary>
	/// When true, dealing shows the cards of every active seat, not only the user's seat or hands
	/// flagged showAll.
	/// </summary>
	public bool debugMode = true;
	/// <summary>
	/// Mirrors inactive on each Update: false while the menu covers the table, true otherwise.
	/// </summary>
	public bool active = true;
	//--------------------------------------------------------------------
	private GameObject progressBarGO,Score, replayBtn,mainRoot,menuRstBtn;
	public CommonGui common;
	public CoachGui coach;
	public AudioClip DealCardSound, BetSound, CallSound,CheckSound,FallSound,flopSound,commonSound,winSound,WorngAnswerSound,GoodAnswerSound,ClickSound, HeadsUpWinSound,
	HeadsUpLoseSound,ClickSound2;
	/// <summary>
	/// Set by the street, action, deal and win coroutines and by a user_bet event. It is cleared
	/// when they finish, or by a bet button handler, cont or hide_coach.
	/// </summary>
	bool wait;//after every updat iteration we wait for greater then 0 delta time
	public Canvas betCanvas,sliderCanvas,topCanvas,optionCanvas, statCanvas,potOddsPanel;
	public GameObject contCB,agrBar;
	public GameObject cam;
	Scroll slider;
	XmlFile xmlFile;
	/// <summary>
	/// Eight seats, indices 0 to 7, created in init. Player indices carried by events index this
	/// list directly.
	/// </summary>
	public List<PlayerGui> players = new List<PlayerGui>();
	/// <summary>
	/// Pending events. Update removes index 0 each step, so index 0 is always the next event to
	/// run.
	/// </summary>
	public List<XElement> actionS = new List<XElement>();
	/// <summary>
	/// History of the current hand that replay re-queues. reset trims it down to its last element
	/// when a new table starts.
	/// </summary>
	public List<XElement> actionScopy = new List<XElement>();
	List<XmlFile> xmlFiles = new List<XmlFile>();
	XmlParser parser = new XmlParser();
	List<GameObject> potChips = new List<GameObject>();
	BetBottuns userBetMngr;
	Xml2Gui xml2gui;
	Engine2Gui eng2gui;
	IUserCallBack callBack;
	Xuser_bet ub;
	/// <summary>
	/// Bet amount the user has picked, in money. It starts at the user_bet's min_bet, sliderChanged
	/// updates it, and betClicked sends it.
	/// </summary>
	double cur_slider;
	[TextArea(20,50)]
	public TextAsset preFlopCoach;
	[TextArea(20,50)]
	public TextAsset preFlopTable;
	[TextArea(10,50)]
	public TextAsset flopCoach;
	[TextArea(10,50)]
	public TextAsset flopTable;
	[TextArea(20,50)]
	public TextAsset turnCoach;
	[TextArea(20,50)]
	public TextAsset turnTable;
	[TextArea(20,50)]
	public TextAsset riverCoach;
	[TextArea(20,50)]
	public TextAsset riverTable;
	[TextArea(20,50)]
	public TextAsset pfBetSizeCoach;
	[TextArea(20,50)]
	public TextAsset pfBetSizeTable;
	/// <summary>
	/// Position in xmlFiles of the lesson file in use, and also the index into the saved per-file
	/// chapter list.
	/// </summary>
	int xmlFileIndex;
	int xml_start_chap;
	/// <summary>
	/// Small blind from the last init_table event. Slider values are counted in multiples of it.
	/// </summary>
	double small;
	GameObject totalBullet;
	/// <summary>
	/// Update stops taking events while this is above zero.
	/// </summary>
	public int animSmaphore = 0;
	/// <summary>
	/// Last aggressiveness value from a player_action or win event, in the range 0 to 1.
	/// </summary>
	public static float agrBarVal {get; private set;}
	public bool backToMenu {get; set;}
	bool disCoach = false;
	public bool handVisbile = false;
	/// <summary>
	/// Set when a coach or win needs a tap. Any key or click clears it through HitCoachBtn or
	/// OnClick.
	/// </summary>
	bool waitForClick;
	/// <summary>
	/// Current pot, updated by setAction. The pot-size bet buttons read it.
	/// </summary>
	float total;

	/// <summary>
	/// Set by GoToMenu and cleared by menuBack. While set, Update returns at once.
	/// </summary>
	bool inactive = false;
	/// <summary>
	/// Hands started this run, counted from the saved chapter in XML mode. It is shown in the
	/// chapter title and checked against the try limits in reset.
	/// </summary>
	int roundCount;
	List<GameObject> allChips;
	public bool winState {get; private set;}
	/// <summary>
	/// Set by coachBtnClick so that the next free Update starts the saved lastCoach.
	/// </summary>
	bool playCoach;
	public bool InitDone {get; private set;}
	XCoach lastCoach;
	private TextMesh chapterTM, totalTextMesh, totalhl, userHandText;
	/// <summary>
	/// True while replayed events are being run. The bet handlers pass it to callBack.
	/// </summary>
	bool replayMode;
	/// <summary>
	/// While set, Update runs every queued event in one frame with sound off, and each animation is
	/// done with no delay.
	/// </summary>
	public bool InitMode = false;
	GameObject[] agrArray;
	Sprite[] barSpritesArray;
	public CamMovment camMovment;
	PotOdds2GUI potOddsMngr;
	public bool noramlGame {get; private set;}
	Text odsTxt, otxt1, otxt2,otxt3;
	GameObject opt2,opt3,odsTxtPanel;
	public bool has_facebook {get; private set;}
	AsyncOperation AsyncOp;
	GameObject skipRoundBtn;
	Renderer waitBg;
	/// <summary>
	/// Starts at 0, so the first Update calls gameRun and drops it to -1. A positive value would
	/// make Update skip that many frames first.
	/// </summary>
	int gameRunCnt;
	bool OptionProgressBarEn;
	Slider progressBar;
	/// <summary>
	/// True once the current hand's cards are dealt. playersShowHide passes it to seat 0 in XML
	/// mode.
	/// </summary>
	bool cardsDealt;
	/// <summary>
	/// Index in potChips of the next chip that winAnimation moves. It goes back to 0 once every
	/// chip has been moved.
	/// </summary>
	int chipCnt;
	string handStrPrefix = "";
	public bool audioEnable = true;
	void Start(){
		init();
	}

	/// <summary>
	/// Must run before the first Update. Every later step uses the canvases, seats and text meshes
	/// found here, and GameObject.Find only sees active objects.
	/// </summary>
	void init(){
		if(HasExpired()){
			destroy();
			GoToMenu();
			return;
		}
		// Marks the engine as live again and publishes this script through Config.gmScript, so
		// other classes can reach the table.
		EngineConfig.destroyed = false;
		Config.gmScript = this;
		//---------------¯\_(ツ)_/¯----------------

		for(int i = 0; i <= 7; i++) {
			PlayerGui p = new PlayerGui(i,this);
			players.Add(p);
		}
		common = new CommonGui(this);
		coach = new CoachGui();
		//---------------(づ￣ ³￣)づ----------------
		topCanvas = (Canvas)GameObject.Find("TopCanvas").GetComponent(typeof(Canvas));
		betCanvas = (Canvas)GameObject.Find("BetCanvas").GetComponent(typeof(Canvas));
		sliderCanvas = (Canvas)GameObject.Find("SliderCanvas").GetComponent(typeof(Canvas));
		optionCanvas = (Canvas)GameObject.Find("OptionCanvas").GetComponent(typeof(Canvas));
		optionCanvas.enabled = false;
		//---------------(づ￣ ³￣)づ----------------
		Score = GameObject.Find("TopCanvas/Score");
		replayBtn = GameObject.Find("TopCanvas/replayBtn");
		statCanvas = (Canvas)GameObject.Find("StatCanvas").GetComponent(typeof(Canvas));

		//Pot odds stuff -----------------------
		potOddsPanel = (Canvas)GameObject.Find("PotOdds").GetComponent(typeof(Canvas));
		odsTxt = GameObject.Find("PotOdds/OddsTxt").GetComponentInChildren<Text>();
		odsTxtPanel = GameObject.Find("PotOdds/OddsTxt");
		opt2 = GameObject.Find("PotOdds/opt2");
		opt3 = GameObject.Find("PotOdds/opt3");
		otxt1 = GameObject.Find("PotOdds/opt1").GetComponentInChildren<Text>();
		otxt2 = GameObject.Find("PotOdds/opt2").GetComponentInChildren<Text>();
		otxt3 = GameObject.Find("PotOdds/opt3").GetComponentInChildren<Text>();
		//---------------------------------------

		//---------------¯\_(ツ)_/¯----------------
		chapterTM = (TextMesh)GameObject.Find("ChaptertTxt").GetComponentInChildren(typeof(TextMesh));
		chapterTM.text = Config.SubjectName;
		ClickSound2 = Resources.Load("sound/click2") as AudioClip;
		//---------------(づ￣ ³￣)づ----------------
		Canvas generalCanvas = GameObject.Find("general").GetComponent<Canvas>();
 		generalCanvas.enabled = true;
		//---------------¯\_(ツ)_/¯----------------
		mainRoot = GameObject.Find("MainRoot");
		skipRoundBtn = GameObject.Find("general/SkipBtn");

		//Option progress bar
		progressBarGO = GameObject.Find("general/ProgressSlider");
		progressBar = progressBarGO.GetComponentInChildren<Slider>();
		progressBarGO.SetActive(false);
		waitBg = GameObject.Find("WaitBG").GetComponent<Renderer>();

		menuRstBtn = GameObject.Find("OptionCanvas/rst");
		//Option progress bar
		//---------------(づ￣ ³￣)づ----------------
		userBetMngr = new BetBottuns(betCanvas,sliderCanvas);
		if(Config.OldGui)
			contCB.SetActive(true);
		//---------------¯\_(ツ)_/¯----------------
		potOddsMngr = new PotOdds2GUI(this);
		//---------------(づ￣ ³￣)づ----------------
		totalBullet = GameObject.Find("common/TotalBullet");
		totalBullet.SetActive(true);
		if(!Config.OldGui){
			slider = GameObject.Find("Slider").GetComponent<Scroll>();
		}
		// The TotalBullet's first TextMesh shows the pot, and its second one is the highlight that
		// the coach hides and restores.
		totalTextMesh = (TextMesh)totalBullet.GetComponentsInChildren(typeof(TextMesh))[0];
		totalhl = (TextMesh)totalBullet.GetComponentsInChildren(typeof(TextMesh))[1];
		totalhl.GetComponent<Renderer>().sortingOrder = -1;
		GameObject hand = GameObject.Find("Hand");
		userHandText = (TextMesh)hand.GetComponentsInChildren(typeof(TextMesh))[0];
		totalTextMesh.GetComponent<Renderer>().sortingOrder = -1;
		totalTextMesh.GetComponent<Renderer>().sortingLayerName = "player";
		camMovment = (CamMovment)(Camera.main.GetComponent(typeof(CamMovment)));
		GameObject agrBarTmp = GameObject.Find("AgrBar");
		// There are 13 bar segments. Children named b1 to b13 map to slots 0 to 12, for example
		// "b5" goes to slot 4. A child with any other name makes Convert.ToInt32 throw.
		agrArray = new GameObject[13];
		foreach (Transform child in agrBarTmp.transform){
			string tag = child.gameObject.name.TrimStart('b');
			int i = Convert.ToInt32(tag) - 1;
			agrArray[i] = child.gameObject;
		}
		topCanvas.enabled = true;

		//setting sorting layer
		foreach (Transform child in agrBarTmp.transform){
			Renderer cr = child.gameObject.GetComponent<Renderer>();
			if( cr != null){
				cr.sortingOrder = 5;
			}
		}
		//AGR bar ligth
		string path = "New/Table/TopPanel/";
		// Six sprites b1 to b6 go into slots 0 to 5. Slot 0 is the unlit segment and 1 to 5 are
		// the lit shades that changeAgrBar uses.
		barSpritesArray = new Sprite[6];
		for(int i = 1; i <= 6; i++)
			barSpritesArray[i-1] = Resources.Load(path+"b"+i,typeof(Sprite)) as Sprite;
		//Apply game sagnificants
		if(Config.TryGame){
			EngineConfig.RandomSeed = false;;
			EngineConfig.GlobalRandom = null;
			EngineConfig.SEED = 0;

		}
						else
			EngineConfig.RandomSeed = EngineConfig.prvRseed;
		//set profile image
		LoadImageFromFile();

		// The aggressiveness bar and its label are shown only in Seassion and RecordGame, the two
		// modes in which changeAgrBar does anything.
		if(Config.gameType != GameType.Seassion && Config.gameType != GameType.RecordGame){
			agrBar.SetActive(false);
			GameObject.Find("AgrLvl").SetActive(false);
		}
		else{
			agrBar.SetActive(true);
			GameObject.Find("AgrLvl").SetActive(true);
		}
		// Sound and coach settings come from saved settings. disCoach holds the inverse of
		// couchOn.
		audioEnable = Config.serial.get_settings().soundOn;
		disCoach = !Config.serial.get_settings().couchOn;
	}
	/// <summary>
	/// Runs once from Update. headsUpMessage can also call it again. It loads the player's
	/// statistics, sets the blinds and starts the feed of events for the chosen mode.
	/// </summary>
	void gameRun(){
		Config.userStat.loadStateFromFile();
		changeAgrBar(Config.userStat.agrBarVal);
		if(Config.gameType != GameType.XML){
			coach.setCoachImage(0);
			if(Config.gameSize == GameSize.Micro)
				EngineConfig.Big = 0.2;
			else if(Config.gameSize == GameSize.Small)
				EngineConfig.Big = 0.5;
			else if(Config.gameSize == GameSize.Medium)
				EngineConfig.Big = 2;
			else if(Config.gameSize == GameSize.High)
				EngineConfig.Big = 10;
			// Sessions only set a flag here. The next Update sees _start_game and calls
			// start_game, which builds the engine table through nextGui.
			if(Config.gameType == GameType.Seassion){// games sesion keep go

				noramlGame = true;
				coach.setCoachImage(0);
				run_game(false);
				loadGameRound();
			}
			else if(Config.gameType ==GameType.RecordGame || Config.gameType == GameType.HeadsUp){// games sesion keep go
				// Record and heads-up games build an Engine2Gui right away with an empty coach
				// list. Heads-up also shows the saved win and loss counts.
				noramlGame = true;
				if(Config.gameType ==GameType.RecordGame)
					Score.SetActive(false);
				else
					updateLocalPoints(" You "+Config.serial.get_level().HeadsUpScoreWins+" : "+Config.serial.get_level().HeadsUpScoreLose);
				eng2gui = new Engine2Gui(this,Config.gameType);
				List<Coach> coaches = new List<Coach>();
				eng2gui.simpleFullTable(99999999,coaches);
				callBack = eng2gui;
			}
			else if(Config.gameType == GameType.PreFlopOddsSD){
				replayBtn.SetActive(false);
				hideElementsForQuiz();
				potOddsMngr.startRun(PotOddType.PreFlop2SD);
			}
			else if(Config.gameType == GameType.PreFlopOddsFlop){
				replayBtn.SetActive(false);
				hideElementsForQuiz();
				potOddsMngr.startRun(PotOddType.PreFlop2flop);
			}
			else if(Config.gameType == GameType.PreFlopRange){
				replayBtn.SetActive(false);
				hideElementsForQuiz();
				potOddsMngr.startRun(PotOddType.PreFlopRange);
			}
			else if(Config.gameType == GameType.FlopPotOdds){
				replayBtn.SetActive(false);
				potOddsMngr.startRun(PotOddType.Flop);
			}
			else if(Config.gameType == GameType.TurnPotOdds){
				replayBtn.SetActive(false);
				potOddsMngr.startRun(PotOddType.Turn);
			}
			else if(Config.gameType == GameType.HandCombinations){
				replayBtn.SetActive(false);
				hideElementsForQuiz();
				potOddsMngr.startRun(PotOddType.HandsComb);
			}
			menuRstBtn.SetActive(false);
		}
		else
		{
			// XML lesson mode. The lesson file is picked by Config.file and resumes at the chapter
			// saved for it, except in try games, which start at chapter 0.
			menuRstBtn.SetActive(true);
			coach.setCoachImage(1);
			xml2gui = new Xml2Gui(this,true);
			callBack = xml2gui;
			loadFiles();
			// If no file name matches, xmlFileIndex stays 0, and so does the start chapter.
			for (int i = 0; i < xmlFiles.Count; i++) {
				if (xmlFiles[i].name == Config.file){
				    xmlFileIndex = i;
				    if (!Config.TryGame) {
				    xml_start_chap = Config.serial.get_level().xmlFiles[xmlFileIndex].chapterIndex;
				    }
				    roundCount =xml_start_chap;
					break;
				}
			}
			if(xmlFiles.Count > 0){
				xmlFile = xmlFiles[xmlFileIndex];
				xml2gui.parse_file_and_run(xmlFile.val,xml_start_chap);
			}
			else
				Debug.Log("No XML files founded in XML Dir");

		}
		//agrBar lvl
		if(!noramlGame)
		 skipRoundBtn.SetActive(false);


		PokerBot.EngineConfig.Small = (PokerBot.EngineConfig.Big/2);
		// A fresh seed is drawn only when random seeding is on, so try games keep seed 0.
		if(PokerBot.EngineConfig.RandomSeed){
			System.Random rs = new System.Random();
			PokerBot.EngineConfig.SEED = rs.Next();}

		//Stat canvas
		statCanvas.enabled = false;
		Renderer CanvasBg = GameObject.Find("CanvasBg").GetComponent<Renderer>();
		CanvasBg.enabled = false;

		// A delta of 0 only refreshes the score text and level image from saved values.
		updateLevelAndStat(0);
	}
	/// <summary>
	/// Saves the chapter reached in the current lesson file. It is skipped when no list is saved or
	/// the index is past its end.
	/// </summary>
	internal void updateChapNum(int chap_num) {
		if(Config.serial.get_level().xmlFiles!=null && xmlFileIndex < Config.serial.get_level().xmlFiles.Count) {
			Config.serial.get_level().xmlFiles[xmlFileIndex].chapterIndex = chap_num;
			Config.serial.save();
		}
	}
	/// <summary>
	/// Only XML mode keeps chapter progress. The saved chapter goes back to 0, any error in that is
	/// ignored, and then the menu scene is loaded.
	/// </summary>
	public void resetBtnClick() {
		if(Config.gameType == GameType.XML){//only in this mode we save progress of training files
	        try {
				Config.serial.get_level().xmlFiles[xmlFileIndex].chapterIndex = 0;
				Config.serial.save();
			} catch {
			}
	        destroy();
			GoToMenu();
		}
	}
	/// <summary>
	/// Quiz modes show no stacks, so each seat's money text and the pot bullet are hidden.
	/// </summary>
	void hideElementsForQuiz(){//for show range, hude money left for example
		foreach(PlayerGui p in players){
			p.hideMoneyLeft();
		}
		totalBullet.SetActive(false);
	}

	/// <summary>
	/// Allows two hours past Config.expires. For example, with expiry at 10:00 this returns false
	/// at 11:59 and true at 12:01.
	/// </summary>
	public bool HasExpired()
	{
	  DateTime expires = Config.expires;
	  return (DateTime.Now.CompareTo(expires.Add(new TimeSpan(2,0,0))) > 0);
	}
	void OnDestroy(){
		EngineConfig.destroyed = true;
	}

	/// <summary>
	/// Loads the menu scene in place of this one. The overload that takes an Object destroys a
	/// single object instead.
	/// </summary>
	public void destroy(){
		SceneManager.LoadScene(Config.menuScreenString);
	}

	/// <summary>
	/// Every asset under Resources/xml except "menu" is read as a TextAsset and kept with its name.
	/// A file with no saved progress gets a chapter entry of 0, and entries already saved are left
	/// alone.
	/// </summary>
	void loadFiles(){
		xmlFiles = new List<XmlFile>();
		UnityEngine.Object[] res = Resources.LoadAll("xml/");
		if(Config.serial.get_level().xmlFiles == null)
				  	Config.serial.get_level().xmlFiles = new List<SerialData.xmlChapterSerial>();
		foreach(UnityEngine.Object f in res){
			if(f.name == "menu")
				continue;
			TextAsset ta = (TextAsset)f;
			string txt = ta.text;
			xmlFiles.Add(new XmlFile(f.name ,txt));
			if(!Config.serial.get_level().xmlFiles.Exists(x => x.xmlName == f.name))
				Config.serial.get_level().xmlFiles.Add(new SerialData.xmlChapterSerial(f.name ,0));
		}
	}
	/// <summary>
	/// Runs only when no replay is going on and the queue is empty. Each history event not already
	/// queued is added back and flagged replayMode. The last event is left unflagged when it is a
	/// user bet, so the user is prompted again.
	/// </summary>
	void replay() {
		if(replayMode || actionS.Count > 0) return;
		replayMode = true;
		wait = false;
		waitForClick = false;
		for(int i = 0; i < actionScopy.Count; i++ ) {
			XElement xe = actionScopy[i];
			if(!actionS.Contains(xe)){
				if(!(i == actionScopy.Count - 1 && xe.type == XElement.Xtype.user_bet)){//if last event is user bet dont skip replaying
					xe.replayMode = true;
				}
				actionS.Add(xe);
			}
		}
	}
	public void cont(){
		wait = false;
	}
	/*
	 * #################################################################################
	 * 				Update
	 * #################################################################################
	 */
	void Awake(){
	}

	/// <summary>
	/// Per-frame driver. It handles the debug log, the progress bar, a pending game start and
	/// clicks, keeps the bet panel and coach from showing together, and then, when nothing is
	/// blocking, runs the next queued event.
	/// </summary>
	void Update(){
		if(inactive){
			active = false;
			return;
		}else{
			if(!active) active = true;
		}
		if(gameRunCnt == 0){
			gameRun();
			gameRunCnt--;
		}
		else if(gameRunCnt > 0){
			gameRunCnt--;
			return;
		}
		//--print engine and gui msg on screen------------------------------------
		if(printList.Count > 0){
			print(printList[0]);
			printList.RemoveAt(0);
		}
		//--option example-------------------------------------------------------
		if(OptionProgressBarEn)
			runProgBar();
		else if(progressBarGO.activeSelf)
			progressBarGO.SetActive(false);
		//-------------------------------------------------------------------------

		if(_start_game){
			start_game();
			return;
		}

		// Any key or click counts as a click unless it lands on the coach button, which has its
		// own handler.
		if(Input.anyKeyDown && !HitCoachBtn()){
			OnClick();
			return;
		}

		//-- if coach visible, hide the betting panel
		if(coach.visible() && userBetMngr.visibile()) {
			userBetMngr.hideAll();
		}
		else if(userBetMngr.active &&  !userBetMngr.visibile() && !coach.visible() && !handVisbile){// if coach unvisible his time to popup the bet panel
			userBetMngr.showAll();
		}
		// Any pending animation, tap, hand chart or open options menu holds the queue, so events
		// never overlap with what is on screen.
		if(wait || animSmaphore > 0 || handVisbile || waitForClick || optionCanvas.enabled) return;

		if(playCoach) {
			playCoach = false;
			StartCoroutine(start_coach(lastCoach));
			return;
		}

		// Going back to the menu is put off until the queue is empty.
		if( actionS.Count == 0 && backToMenu){
			backToMenu = false;
			GoToMenu();
		}

	    do{
			if(actionS.Count > 0){
				if(!InitDone){
					InitDone = true;
				}
				if(waitBg.enabled)
				 waitBg.enabled = false;
				XElement action = actionS[0];
				// Only live events are stored for replay. Replayed and initialization events are
				// left out, so the history holds each event once.
				if(!actionScopy.Contains(action) && !(action.replayMode) && !InitMode) {
					actionScopy.Add(action);
				}
				// A live event ends replay mode. InitMode follows each event's own flag only
				// outside replay, so a replay keeps the mode it began with.
				if(!(action.replayMode)) replayMode = false;
				if(!replayMode)
				 InitMode = action.initMode;
				//sound setting---
				if(InitMode) {
					GetComponent<AudioSource> ().enabled = false;
				}
				else {
					GetComponent<AudioSource> ().enabled = audioEnable;
				}
				//sound setting---
				actionS.RemoveAt(0);
				switch(action.type){
				case XElement.Xtype.player: //player action
					break;
				// A new hand: cards and the bet panel are cleared, the table is rebuilt, seats
				// with known cards are shown, and the user seat is marked if char_index is in
				// range.
				case XElement.Xtype.init_table:
					cardsDealt = false;
					userBetMngr.hideAll();
					initTable((XInitTable)action);
					//show open cards

					{
						XInitTable initTable = (XInitTable)action;
						foreach(XPlayer xp in initTable.chileds){
							if(xp.cards_visible && xp.card0!=null && xp.card1!=null ){
								set_open_cards_to_specfic_player(xp.p_index,xp.card0,xp.card1);
							}
						}
						//set user player
						if(initTable.char_index < players.Count && initTable.char_index >= 0){
							players[initTable.char_index].isUser = true;
						}
					}

					small = ((XInitTable)action).smallBlind;
					// Replayed hands are not counted again, so the chapter number stays put during
					// a replay.
					if(!(action.replayMode)) roundCount++;
					if(Config.gameType == Global.Enums.GameType.XML)
					{
						updateChapterTM();
					}
					Debug.Log(roundCount);
					break;
				case XElement.Xtype.deal_cards:
					Xdeal_cards dealCardsInfo = (Xdeal_cards)action;
					//if there is list of open cards show its
					if(dealCardsInfo.cards != null){
						foreach(Xdeal_cards.Cards pc in dealCardsInfo.cards){
							set_open_cards_to_specfic_player(pc.pIndex, pc.card0, pc.card1);
							
						}
					}

					userHandText.text = handStrPrefix + dealCardsInfo.userHandStr;
					// Live play animates the deal in a coroutine. Init mode and no-delay mode deal
					// at once, so the do-while can go straight on to the next event.
					if(!InitMode && !Config.no_delay)
						StartCoroutine(dealCards(dealCardsInfo.small_index,dealCardsInfo.showAll));
					else
						dealCardsIM(dealCardsInfo.small_index,dealCardsInfo.showAll);//InitMode Dealing
					cardsDealt = true;
					break;
				case XElement.Xtype.player_action:
					XPlayer_action pa = (XPlayer_action)action;
					// A negative agrBarVal means the event carries no aggressiveness update.
					if(pa.agrBarVal >= 0){// agrBar
						changeAgrBar(pa.agrBarVal);
						agrBarVal = pa.agrBarVal;
					}
					if(!InitMode && !Config.no_delay)
						StartCoroutine(setAction(pa.p_index,pa.bet,pa.total_bet,pa.money_left,pa.pot,pa.action_type));
					else
						setActionIM(pa.p_index,pa.bet,pa.total_bet,pa.money_left,pa.pot,pa.action_type);
					break;
				case XElement.Xtype.set_money:
					Xset_money setMoney = (Xset_money)action;
					players[setMoney.player_index].updateMoney(setMoney.money);
					break;
				// Each street first clears every seat's street marks, then shows the user's hand
				// text and opens one, three or one board cards.
				case XElement.Xtype.common:
					foreach(PlayerGui player in players)// when x's play on previous street, clear for next street
						player.clrForNewStreet();
					XCommon xc = (XCommon)action;
					userHandText.text = handStrPrefix+ xc.UserHandNiceStr;
					userHandText.GetComponent<Renderer>().enabled = true;
					if(xc.kind == XElement.Street.flop)
					{
						if(!InitMode && !Config.no_delay)
							StartCoroutine(open_flop(xc.card0,xc.card1,xc.card2));
						else
							open_flopIM(xc.card0,xc.card1,xc.card2);

					}
					else if(xc.kind == XElement.Street.turn)
					{
						if(!InitMode && !Config.no_delay)
							StartCoroutine(open_turn(xc.card0));
						else
							open_turnIM(xc.card0);

					}
					else if(xc.kind == XElement.Street.river)
					{
						if(!InitMode && !Config.no_delay)
							StartCoroutine(open_river(xc.card0));
						else
							open_riverIM(xc.card0);
					}
					break;
				case XElement.Xtype.coach:
					// Coach notes are shown when coaching is on, and always in games that are not
					// normal games (XML and quizzes). Answer coaches are skipped on replay. A
					// coach flagged waitForBtn waits for coachBtnClick.
					if(!disCoach || !noramlGame){
					XCoach xCoach = (XCoach)action;
						coach.setCoachImage(xCoach.imageIndx);
						if(xCoach.optionAnswer && action.replayMode) break;
						if(xCoach.waitForBtn){
							lastCoach = xCoach;
							coach.showBtn();
							waitForClick = true;
						}
						else
							StartCoroutine(start_coach((XCoach)action));//xml file mode
					}
					break;
				case XElement.Xtype.user_bet:
					// Replayed bets are skipped. replay leaves the last user bet unflagged, and
					// only that one prompts again.
					if(action.replayMode) break;
					ub = (Xuser_bet)action;
					userBetMngr.active = true;
					{
						double maxBet = ub.max_bet;
						userBetMngr.showAll(maxBet, ub.min_bet, ub.smallSize,ub.toCall);
						// When no raise is possible, the slider jumps to all-in. For example, with
						// max 3, min 4 and toCall 2 the slider is set to max_bet. wait stays set
						// until a bet button is pressed.
						if(maxBet <= ub.min_bet && ub.toCall < ub.min_bet){
							AllInClicked();
						}
					}
					wait = true;
					cur_slider = ub.min_bet;
					break;
				case XElement.Xtype.show_cards:
					winState = true;
					XShowCards xShowCards =(XShowCards)action;
					show_cards(xShowCards.players);
					break;

				case XElement.Xtype.moneyBack:
					XMoneyBack xmb = (XMoneyBack)action;
					StartCoroutine(moneyBack(xmb.id,xmb.sumAfter,xmb.pot));
					break;

				// Without a list of winners, one winner takes the whole pot, so the ratio is 1 of
				// 1. With a list, splitPot pays each side pot in turn. The hand then waits for a
				// tap.
				case XElement.Xtype.win:
					XWin xw = (XWin)action;
					winState = true;
					if(xw.winInfoL == null)
						StartCoroutine(setWinner(xw.p_index,xw.money,1,1,false ,false ,true));
					else//side pot
						StartCoroutine(splitPot(xw.winInfoL));
					if(xw.agrBarVal >= 0){//update agrBar
						changeAgrBar(xw.agrBarVal);
						agrBarVal = xw.agrBarVal;
					}
					waitForClick = true;
					totalTextMesh.GetComponent<Renderer>().enabled = false;
					break;
				// Switches to engine play for the rest of the lesson. Queued lesson events are
				// dropped and coaching covers all four streets.
				case XElement.Xtype.trainer:
					Trainer trainer = (Trainer)action;
					eng2gui = new Engine2Gui(this,GameType.RecordGame);
					eng2gui.endStreet = trainer.street;
					actionS.Clear();
					List<Coach> coaches = new List<Coach>();
					coaches.Add(Coach.PreFlop);
					coaches.Add(Coach.Flop);
					coaches.Add(Coach.Turn);
					coaches.Add(Coach.River);
					eng2gui.simpleFullTable(trainer.endLevel,coaches);
					callBack = eng2gui;
					break;
				case XElement.Xtype.trainerDone:
					// When more files are listed, the next one is loaded, starting at its own
					// saved chapter (outside try mode, as at the start).
					if(xmlFiles.Count > xmlFileIndex + 1)//we have more xml files on the xml plist
					{
						xmlFile = xmlFiles[++xmlFileIndex];
						if(!Config.TryGame) xml_start_chap = Config.serial.get_level().xmlFiles[xmlFileIndex].chapterIndex;
						Debug.Log(xmlFile.name);
						backToMenu = false;
						callBack = xml2gui;
						xml2gui.parse_file_and_run(xmlFile.val,xml_start_chap);
					}
					break;
				case XElement.Xtype.reset:
					reset();
					break;
				case XElement.Xtype.PotOdds:
					XPotOdds potOdds = (XPotOdds)action;
					PotOdds(potOdds);
					break;

				case XElement.Xtype.headsUpResult:
					XheadsUpResult res = (XheadsUpResult) action;
					if(res.win)
						headsUpWin();
					else
						headsUpLose();
					break;
				}//switch(....
				}// if action count > 0
	    }while(InitMode && actionS.Count > 0);//InitMode
	} // update()
	//--
	void OnClick()
	{
		GetComponent<AudioSource>().PlayOneShot(ClickSound2);
		coach.hideBtn();
		if(Input.GetKeyDown(KeyCode.Escape) && !handVisbile)
			GoToMenu();
		else if(!optionCanvas.enabled) {
			winState = false;
			waitForClick = false;
		}
		else if(optionCanvas.enabled && !HitOptionsMenu())
			optionCanvas.enabled = false;
		// A tap while the hand chart is open closes that chart.
		if(handVisbile && Config.handsPtr != null){
			Config.handsPtr.destroy();
		}
	}
	/// <summary>
	/// Shows a pot-odds question with one to three answers. optionsText must hold at least one
	/// entry. The second and third buttons are shown only when their text exists.
	/// </summary>
	void PotOdds(XPotOdds potOdds)
	{
		if(progressBarGO.activeSelf)
			progressBarGO.SetActive(false);
		potOddsPanel.enabled = true;
		odsTxt.text = potOdds.text;
		odsTxt.alignment = TextAnchor.LowerLeft;// trick: if we dont do it once, text disappear
		otxt1.text  = potOdds.optionsText[0];
		opt2.SetActive(false);
		opt3.SetActive(false);
		if(potOdds.optionsText.Count > 1){
			opt2.SetActive(true);
			otxt2.text = potOdds.optionsText[1];
		}
		if(potOdds.optionsText.Count > 2){
			opt3.SetActive(true);
			otxt3.text = potOdds.optionsText[2];
		}
		if(Config.OldGui)
			camMovment.play(true);

	}
	public void hidePotOdds()
	{
		potOddsPanel.enabled = false;
	}
	public void optionClicked(int indx)
	{
		potOddsMngr.OptionCallBack(indx);
	}

	/// <summary>
	/// Clears waitForClick before any test, so every click releases a pending tap. It returns true
	/// only when the coach button is visible and the pointer's world point, with x and y negated,
	/// is inside its bounds.
	/// </summary>
	bool HitCoachBtn(){
		waitForClick = false;
		if(!coach.coachBtn.GetComponent<Renderer>().enabled)
			return false;
		//screen position of the mouse near the camera => -9
		Vector3 p = Input.mousePosition;
		p.z = Camera.main.transform.position.z;
		//so, its position in the world will be
		Vector3 wp = Camera.main.ScreenToWorldPoint(p);
		wp.x *= -1;
		wp.y *= -1;
		wp.z = 0;
		if(coach.coachBtn.GetComponent<Renderer>().bounds.Contains(wp))
			return true;
		return false;
	}
	//To emulate 'did click outside the option canvas on touch platform' , mOnMouseButtonUpAsButton working only on scripts on same object => no good
	bool HitOptionsMenu(){
		//screen position of the mouse near the camera => -9
		Vector3 p = Input.mousePosition;
		p.z = Camera.main.transform.position.z;
		//so, its position in the world will be
		Vector3 wp = Camera.main.ScreenToWorldPoint(p);
		wp.z = 0;
		GameObject opCol = GameObject.Find("menuColider");
		Bounds menuBounds = opCol.GetComponent<BoxCollider2D>().bounds;
		menuBounds.center = new Vector3(menuBounds.center.x,menuBounds.center.y,0);//z center 0 for checking OnClick()
		if(menuBounds.Contains(wp))
			return true;
		return false;
	}
	/// <summary>
	/// A background tap closes the statistics. With the old GUI it also moves the camera back while
	/// the bet panel or pot odds are up or the camera is off its original place, but not when the
	/// options menu is open.
	/// </summary>
	public void bgClick(){
		if(statCanvas.enabled)
		 StatClicked();
		if(Config.OldGui){
			if(userBetMngr.visibile() || !(camMovment.curOriginal) || potOddsPanel.enabled ){
				if(!optionCanvas.enabled){
					if(!Config.bigScreen || !Config.squareScreen)
						camMovment.play(camMovment.curOriginal);
				}
			}
		}

	}
	IEnumerator moveCamAfterDelay(){
		yield return new WaitForSeconds(0.2f);
		camMovment.play(camMovment.curOriginal);
	}
	/// <summary>
	/// Only seats 0, 1 and 7 are toggled. Seat 0's second flag is true once cards are dealt, and
	/// always in non-XML games.
	/// </summary>
	public void playersShowHide(bool show){
		players[0].showHideBullet(show,cardsDealt || !(Config.gameType == GameType.XML));
		players[1].showHideBullet(show,false);
		players[7].showHideBullet(show,false);
	}
	/// <summary>
	/// Pays several winners one after another, 1.5 s apart unless delays are off. The pot is the
	/// sum of all win sums, and each winner's chip share is winSum over that pot. For example, 30
	/// and 10 give ratios of 0.75 and 0.25. Only the last winner gets lastWin.
	/// </summary>
	public IEnumerator splitPot(List<WinningInfo> winInfoL){
		wait = true;
		double pot = 0;

		{
			int indx =0;
			foreach(WinningInfo wi in winInfoL){ //calculate total pot
				pot += wi.winSum;
			}
			foreach(WinningInfo wi in winInfoL){
				indx++;
				StartCoroutine(setWinner(wi.playerId,wi.moneyAfterWin,wi.winSum,pot,wi.showCards , wi.lost,indx == winInfoL.Count));
				yield return new WaitForSeconds(InitMode || Config.no_delay ? 0f : 1.5f);//1.5
			}
		}

		wait = false;
	}
	/// <summary>
	/// Flips coaching, updates the menu button and saves the setting right away.
	/// </summary>
	public void CoachOnOffBtnClicked(){
		disCoach = !disCoach;
		setCouchInMenu();
		Config.serial.get_settings().couchOn = !disCoach;
		Config.serial.save();
	}
	void setCouchInMenu(){
		Image btnImg = GameObject.Find("CoachEnBtn").GetComponentInChildren<Image>();
		if(Config.OldGui){
			string path = "New/Table/OptionsPanel/";
			path += !disCoach? "CoachOn" : "CoachOff";
			btnImg.sprite = Resources.Load(path,typeof(Sprite)) as Sprite;
		}
		Text txtImg = GameObject.Find("CoachText").GetComponentInChildren<Text> ();
		txtImg.text =  !disCoach? "Coach On" : "Coach Off";
	}

	public void SoundBtnClicked(){
		audioEnable = !audioEnable;
		setAudioInMenu();
		Config.serial.get_settings().soundOn = audioEnable;
		Config.serial.save();
	}
	void setAudioInMenu(){
		GetComponent<AudioSource>().enabled = audioEnable;
		Image btnImg = GameObject.Find("SoundBtn").GetComponentInChildren<Image>();
		string path = Config.OldGui? "New/Table/OptionsPanel/" : "IMS/main/";
		path += audioEnable? "SoundOn" : "SoundOff";
		btnImg.sprite = Resources.Load(path,typeof(Sprite)) as Sprite;
		Text txtImg = GameObject.Find("SoundText").GetComponentInChildren<Text> ();
		txtImg.text = audioEnable? "Sound On" : "Sound Off" ;
	}

	/// <summary>
	/// Hides the table without unloading it: chips are hidden, the root is turned off and the wait
	/// background is shown. menuBack undoes each of these steps.
	/// </summary>
	public void GoToMenu() {
		inactive = true;
		waitBg.enabled = true;
		GameObject[] chipsArray = GameObject.FindGameObjectsWithTag("chipTag");
		foreach(GameObject jeton in chipsArray) {
			jeton.GetComponent<Renderer>().enabled = false;
		}
		mainRoot.SetActive(false);
		Config.imsMenuScript.ImBack();
	}
	/// <summary>
	/// Plays a full-screen movie only when playAnim is set. It then hides the table and lets
	/// AsyncOp finish activating its scene.
	/// </summary>
	IEnumerator PlayStreamingVideo(string url)
	{
		if(Config.playAnim){
			Handheld.PlayFullScreenMovie(url, Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFit);
			yield return new WaitForEndOfFrame();
		}
		else
			yield return new WaitForEndOfFrame();
		mainRoot.SetActive(false);
		AsyncOp.allowSceneActivation = true ;
	}
	public void menuBack(){
		mainRoot.SetActive(true);
		cam.SetActive(true);
		cam.GetComponent<camScriptMain>().doYourMagic();
		inactive = false;
		waitBg.enabled = false;
		GameObject[] chipsArray = GameObject.FindGameObjectsWithTag("chipTag");
		foreach(GameObject jeton in chipsArray) {
			jeton.GetComponent<Renderer>().enabled = true;
		}
	}
	/// <summary>
	/// Refreshes the sound and coach buttons from the current flags each time, then toggles the
	/// options canvas and closes the statistics.
	/// </summary>
	public void OptionClicked(){
		setAudioInMenu();
		setCouchInMenu();
		if(!optionCanvas.enabled){
			optionCanvas.enabled = true;
			statCanvas.enabled = false;;
			if(Config.OldGui){
				GameObject oc = GameObject.Find("OptionCanvas");
				GameObject onOffPref = oc.transform.Find("ResumeToggle").gameObject;
			}
		}
		else{
			optionCanvas.enabled = false;
		}
	}

	/// <summary>
	/// Statistics open only in Seassion and RecordGame, but they can always be closed. Each row is
	/// rewritten only when at least one hand is recorded. Rates are shown as rounded percentages,
	/// so a VPIP of 0.237 shows as 24%.
	/// </summary>
	public void StatClicked(){
		if(!statCanvas.enabled && Config.gameType != GameType.Seassion && Config.gameType != GameType.RecordGame)
			return;
		Renderer CanvasBg = GameObject.Find("CanvasBg").GetComponent<Renderer>();

		if(!statCanvas.enabled){
			GameObject stc = GameObject.Find("StatCanvas");
			foreach (Transform child in stc.transform){
				GameObject go = child.gameObject;
				switch(go.name) {
					case "BALANCE"  :
						if(Config.userStat.get_HANDS() > 0)
						{
							go.GetComponentsInChildren<Text>()[0].text =  "BALANCE     "+Config.userStat.get_BALANCE();
						}
						break;
					case "HANDS"  :
						if(Config.userStat.get_HANDS() > 0)
							go.GetComponentsInChildren<Text>()[0].text =  "NUMBER OF HANDS       "+Config.userStat.get_HANDS();
						break;
					case "VPIP"  :
						if(Config.userStat.get_HANDS()> 0)
							go.GetComponentsInChildren<Text>()[0].text = "Put money pre-Flop      "+Mathf.RoundToInt((float)(100* Config.userStat.get_VPIP()))+"%";
						break;
					case "PFR"  :
						if(Config.userStat.get_HANDS()> 0)
							go.GetComponentsInChildren<Text>()[0].text = "RAISE PRE FLOP     " +Mathf.RoundToInt((float)(100* Config.userStat.get_PFR()))+"%";
						break;
					case "WTSD"  :
						if(Config.userStat.get_HANDS() > 0)
							go.GetComponentsInChildren<Text>()[0].text = "WENT TO SHOWDOWN      " +Mathf.RoundToInt((float)(100* Config.userStat.get_WTSD()))+"%";
						break;
					case "WMSD"  :
						if(Config.userStat.get_HANDS()> 0)
							go.GetComponentsInChildren<Text>()[0].text = "WIN ON SHOWDOWN      " + Mathf.RoundToInt((float)(100* Config.userStat.get_WMSD()))+"%";
						break;
					case "AFQ"  :
						if(Config.userStat.get_HANDS() > 0)
							go.GetComponentsInChildren<Text>()[0].text = "RAISE ON FLOP     " +Mathf.RoundToInt((float)(100* Config.userStat.get_AFq()))+"%";
						break;
					case "PF3BET"  :
						if(Config.userStat.get_HANDS()> 0)
							go.GetComponentsInChildren<Text>()[0].text = "3BET PRE FLOP        "+Mathf.RoundToInt((float)(100* Config.userStat.get_PF3BET()))+"%";
						break;
						case "WP100"  :
						if(Config.userStat.get_HANDS()> 0)
							go.GetComponentsInChildren<Text>()[0].text = "BB WINS PER 100 HANDS        " + Mathf.RoundToInt((float)Config.userStat.get_BBP100());
						break;
					default:
						break;
				}
			}
			optionCanvas.enabled = false;
			statCanvas.enabled = true;
			CanvasBg.enabled = true;
		}
		else{
			statCanvas.enabled = false;
			CanvasBg.enabled = false;
		}
	}
	/// <summary>
	/// Turns on the progress bar that Update drives from EngineConfig.optionPbVal, starting at 0.
	/// </summary>
	public void runProgressBar(){//used in option example
		EngineConfig.optionPbVal = 0;
		OptionProgressBarEn = true;
	}
	public void stopProgressBar(){//used in option example
		EngineConfig.optionPbVal = 0;
		OptionProgressBarEn = false;
	}

	public void OddsOptClicked(int  indx){
		potOddsMngr.OptionCallBack(indx);
	}

	/// <summary>
	/// Hides the pot-odds panel while the bar runs. The bar value is optionPbVal times 100, so 0.42
	/// shows as 42.
	/// </summary>
	void runProgBar(){
		if(!progressBarGO.activeSelf)
			progressBarGO.SetActive(true);
		potOddsPanel.enabled = false;
		progressBar.value = (float)(EngineConfig.optionPbVal * 100);
	}
	public void newChap(){

	}

	void initTable(XInitTable info){
		bool forceRecordSend = false;
		// In record games, once the finished hands (the count less the hand being started) are a
		// positive multiple of 100, the rounded BB-per-100 figure is sent. It is sent only when it
		// is above 0.
		if((Config.gameType == GameType.RecordGame)&& ((Config.userStat.get_HANDS() % 100) == 1) && (Config.userStat.get_HANDS() > 1 || forceRecordSend)){
			double record = Convert.ToDouble((Mathf.Round((float)(Config.userStat.get_BBP100()))));
			if(forceRecordSend)
				record = Config.ServerMinRecord + 22;
			if(record > 0)
				updateRecordInServer(record);
		}



		// The table is cleared before seats are shown, so seats missing from this hand's player
		// list stay hidden.
		reset();
		foreach(XElement child in info.chileds){
			if(child.type == XElement.Xtype.player){//XPlayer
				XPlayer xp = (XPlayer)child;
				enablePlayer(xp.p_index,xp.p_money);
			}
		}
		setDealer(info.dealerIndex);
		//update pot
		if(info.startPot > 0){
			totalTextMesh.text = doubleToStr(info.startPot) +"$";

		}
	}

	/// <summary>
	/// Try games send the user to the buy screen once roundCount reaches the session limit, or the
	/// lesson limit in any mode other than sessions. Otherwise seats, board, pot chips, bet panel,
	/// coach and pot odds are cleared for a new hand.
	/// </summary>
	public void reset(){//restore gui for next session
		if(Config.TryGame){
			if(roundCount >= Config.SessionTryLimit || (Config.gameType != GameType.Seassion && roundCount >= Config.LessonTryLimit))
			{
				//go to buy screen
				Config.buyScreen = setBuyScreen();
				SceneManager.LoadScene(Config.menuScreenString);
				return;
			}
		}
		// Keeps only the last history entry, which is the init_table that Update stored just
		// before this call. During a replay the history is kept whole.
		if(!replayMode && actionScopy.Count > 0)// we have at least last EXlement is init_table and we erase the old history
			actionScopy.RemoveRange(0,actionScopy.Count-1);
		foreach(PlayerGui player in players){//(for Blind - Who dose what?)
			player.hideAll();
		}
		foreach(PlayerGui player in players){
			player.hidePlayer();
		}
		common.hideAll();
		// Pot chips are destroyed here, while chipsToPot and winAnimation only move and hide them.
		foreach(GameObject go in potChips)
			destroy(go);
		potChips.Clear();
		userBetMngr.hideAll();
		coach.hide();
		userBetMngr.active = false;
		total = 0;
		userHandText.GetComponent<Renderer>().enabled = false;
		potOddsPanel.enabled = false;

		if(noramlGame)
			hideSkipRoundBtn();
	}
	void setDealer(int id){
		players[id].changeDealerB(true);
	}
	void enablePlayer(int id, double money){
		players[id].showPlayer();
		players[id].updateMoney(money);
		players[id].hideCards();
	}

	/// <summary>
	/// Deals around all eight seats starting at the small-blind seat and wrapping, with 0.1 s
	/// between active seats. For example, index 6 visits 6, 7, 0, 1 and so on up to 5. Empty seats
	/// are passed with no delay.
	/// </summary>
	IEnumerator dealCards(int index, bool showAll){
		int NUM_OF_PLAYERS = players.Count;
		wait = true;
		for(int i = 0; i < NUM_OF_PLAYERS; i++) {
			if(players[index].isActive()){
				players[index].dealCard();
				if(players[index].isUser || showAll || debugMode){
					players[index].showCards();
					userHandText.GetComponent<Renderer>().enabled = true;
				}

				yield return new WaitForSeconds(InitMode || Config.no_delay ? 0f : 0.1f );
			}
			index = (index+1) % NUM_OF_PLAYERS;
		}
		wait = false;
	}

	/// <summary>
	/// Same order and visibility rules as dealCards, but the deal finishes in one call, so init
	/// mode can go on in the same frame.
	/// </summary>
	void dealCardsIM(int index, bool showAll){
		wait = true;
		int NUM_OF_PLAYERS = players.Count;
		for(int i = 0; i < NUM_OF_PLAYERS; i++) {
			if(players[index].isActive()){
				players[index].dealCard();
				if(players[index].isUser || debugMode || showAll){
					players[index].showCards();
					userHandText.GetComponent<Renderer>().enabled = true;
				}
			}
			index = (index+1) % NUM_OF_PLAYERS;
		}
		wait = false;
	}

	void set_open_cards_to_specfic_player(int player_index,XCard card0,XCard card1 ){
		players[player_index].updateCards(card0,card1);
	}

	/// <summary>
	/// Opens the three flop cards and holds the queue for 0.3 s in live play.
	/// </summary>
	IEnumerator open_flop(XCard card0,XCard card1,XCard card2){
		wait = true;

		List<XCard> clist = new List<XCard>();
		clist.Add(card0);
		clist.Add(card1);
		clist.Add(card2);
		common.open_flop(clist);

		yield return new WaitForSeconds(InitMode || Config.no_delay ? 0f : 0.3f);
		wait = false;
	}
	void open_flopIM(XCard card0,XCard card1,XCard card2){
		wait = true;
		List<XCard> clist = new List<XCard>();
		clist.Add(card0);
		clist.Add(card1);
		clist.Add(card2);
		common.open_flop(clist);
		wait = false;
	}
	IEnumerator open_turn(XCard card){
		wait = true;
		common.open_turn(card);

		yield return new WaitForSeconds(InitMode || Config.no_delay ? 0f : 0.3f);
		wait = false;
	}
	void open_turnIM(XCard card){
		wait = true;
		common.open_turn(card);
		wait = false;
	}
	IEnumerator open_river(XCard card){
		wait = true;
		common.open_river(card);

		yield return new WaitForSeconds(InitMode || Config.no_delay ? 0f : 0.3f);
		wait = false;
	}
	void open_riverIM(XCard card){
		wait = true;
		common.open_river(card);
		wait = false;
	}

	/// <summary>
	/// Updates the seat's bet and stack, then shows the pot. It holds the queue for 0.5 s so each
	/// action can be seen.
	/// </summary>
	IEnumerator setAction(int id,double curBet,double totalBetInStreet ,double money_left ,double total , Action action){
		this.total = (float)total;
		wait = true;
		players[id].setAction(totalBetInStreet,money_left,action);
		if(!totalTextMesh.GetComponent<Renderer>().enabled)
		{
			totalTextMesh.GetComponent<Renderer>().enabled = true;
		}
		totalTextMesh.text = doubleToStr(total)+ "$";

		yield return new WaitForSeconds(InitMode || Config.no_delay ? 0f : 0.5f);
		wait = false;
	}
	void setActionIM(int id,double curBet,double totalBetInStreet ,double money_left ,double total , Action action){
		this.total = (float)total;
		wait = true;
		// The init-mode version floors money left to a whole number, for example 12.7 becomes 12,
		// while the coroutine passes the exact value.
		int int_money_left = Convert.ToInt32(Math.Floor(money_left));

		players[id].setAction(totalBetInStreet,int_money_left,action);
		if(!totalTextMesh.GetComponent<Renderer>().enabled)
		{
			totalTextMesh.GetComponent<Renderer>().enabled = true;
		}
		totalTextMesh.text = doubleToStr(total)+ "$";
		wait = false;
	}

	/// <summary>
	/// Rounds to two decimals before turning the number into text, so 3.14159 becomes "3.14".
	/// </summary>
	string doubleToStr(double val){
		return Math.Round(val,2).ToString();
	}

	/// <summary>
	/// Shows the winner's cards if asked, then either credits the seat and sends it winSum/pot of
	/// the pot chips, or marks it lost. After the last win, every pot chip is hidden.
	/// </summary>
	IEnumerator setWinner(int id , double sumAfterWin,double winSum,double pot,bool ShowCards,bool loose,bool lastWin){//last win to stop chips animation
		wait = true;
		foreach(PlayerGui gui in players){
			if(gui.id == id && ShowCards)
				gui.showCards();
		}
		//win action on players
		foreach(PlayerGui gui in players){
			if(gui.id == id){
				if(!loose){
					gui.playerWin(sumAfterWin);
					float ratio = (float)(winSum/pot);
					StartCoroutine(winAnimation(gui.player.transform.position,ratio,lastWin));
				}
				else{
					gui.playerLost(true);
					
				}
			}
		}

		yield return new WaitForSeconds(InitMode || Config.no_delay? 0f : 0.5f);//1.5
		//clear all chips after last win
		if(lastWin)
			foreach(GameObject go in potChips)
				go.GetComponent<Renderer>().enabled = false;
		wait = false;
	}
	/// <summary>
	/// Returns money to a seat, for example an uncalled bet. It moves sumAfterWin/pot of the pot
	/// chips to that seat, and this never counts as the last win.
	/// </summary>
	IEnumerator moneyBack(int id , double sumAfterWin,double pot)
	{
		PlayerGui p = players[id];
			p.playerWin(sumAfterWin);
			float ratio = (float)(sumAfterWin/pot);
			StartCoroutine(winAnimation(p.player.transform.position,ratio,false));
			yield return new WaitForSeconds(InitMode || Config.no_delay? 0f : 0.5f);//1.5
	}
	public void coachBtnClick(){
		waitForClick = false;
		playCoach = true;
		coach.hideBtn();
	}

	/// <summary>
	/// Hides the side seats and plays the coach text. wait stays set until hide_coach or
	/// coachTouched clears it.
	/// </summary>
	IEnumerator start_coach(XCoach info){
		wait = true;
		playersShowHide(false);

			coach.play(info.text);
			yield return new WaitForSeconds(InitMode || Config.no_delay ? 0f : 0.2f);

		totalhl.GetComponent<Renderer>().enabled = false;
	}
	public void hide_coach(){
		coach.hide();
		wait = false;
		totalhl.GetComponent<Renderer>().enabled = true;
	}

	/// <summary>
	/// Builds the sprite path from rank and suit, with changes made on card.clone(). For example,
	/// val 14 with seria 3 gives card_1s, and val 12 with seria 0 gives card_qh. An unknown suit is
	/// logged and leaves the name without a suit letter. A null card gives null.
	/// </summary>
	public static Sprite getCardSprite(XCard card){
		string path = "New/Table/Cards/";
		string name="";
		if(card != null){
			card = card.clone();
			if(card.val == 14) card.val = 1;// ace is stored as 14, its sprite is card_1
			if(card.val <11){
				name = path+"card_"+card.val;}
			else if(card.val == 11){
				name = path +"card_j";}
			else if(card.val == 12){
				name = path +"card_q";}
			else if(card.val == 13){
				name = path + "card_k";}

			switch(card.seria){
			case 0 :
				name += "h";
				break;
			case 1 :
				name += "d";
				break;
			case 2 :
				name += "c";
				break;
			case 3 :
				name += "s";
				break;
			default :
				Debug.Log("invalid card seria");
				break;
			}
		}
		else{//No cards
			return null;
		}

		return Resources.Load(name,typeof(Sprite)) as Sprite;
	}
	//XML + PotOdds -?
	public void engAnswer()//für xml
	{
		userBetMngr.active = false;
		userBetMngr.hideAll();
	}
	public void rightAnswer()//für xml
	{
		userBetMngr.active = false;
		userBetMngr.hideAll();
	}
	public void worngAnswer()//für xml
	{
		GetComponent<AudioSource>().PlayOneShot(WorngAnswerSound);
	}
	public void goodAnswer()//für xml
	{
		GetComponent<AudioSource>().PlayOneShot(GoodAnswerSound);
	}
	///////
	public void coachTouched(){
		if(actionS.Count == 0 || actionS[0].type != XElement.Xtype.coach)
			playersShowHide(true);//if this coach is on (deal cards for shoe)
		coach.hide();
		wait = false;
		totalhl.GetComponent<Renderer>().enabled = true;
	}
	/// <summary>
	/// With the new GUI, the first tap opens the slider and a second tap sends the raise. The bet
	/// counts as all-in when the slider is at max_bet or the all-in state is set.
	/// </summary>
	public void betClicked(){
		if(Config.OldGui || sliderCanvas.enabled || userBetMngr.allInState){
			callBack.OptionCallBack(cur_slider,Action.Raise,replayMode , cur_slider == ub.max_bet || userBetMngr.allInState);
			wait = false;
			if(Config.OldGui)
				camMovment.play(false);
		}
		else{
			sliderCanvas.enabled = true;
			slider.OnValueChange();
		}

	}
	public void callClicked(){
		// Nothing to call is sent as a check, otherwise as a call of toCall.
		callBack.OptionCallBack(ub.toCall,(ub.toCall == 0 ? Action.Check : Action.Call),replayMode , cur_slider == ub.max_bet);
		wait = false;
		if(Config.OldGui)
			camMovment.play(false);
	}
	public void foldCliked(){
		// A fold is sent with amount -1. In normal games the skip button may then appear so the
		// user can jump to the next hand.
		callBack.OptionCallBack(-1,Action.Fold,replayMode , cur_slider == ub.max_bet);
		wait = false;
		if(Config.OldGui)
			camMovment.play(false);
		if(noramlGame)
			showSkipRoundBtn();
	}
	public void plusCliked(){
		if(cur_slider < ub.max_bet)
			slider.plus1();
	}
	public void minusCliked(){
		if(cur_slider >= 0)
			slider.minus1();
	}
	public void replayClicked() {
		replay();
	}
	/// <summary>
	/// The slider counts in small blinds, so all-in sets it to max_bet/small. For example, max 50
	/// with a small blind of 0.5 gives 100.
	/// </summary>
	public void AllInClicked() {
		if(slider == null)
			slider = GameObject.Find("Slider").GetComponent<Scroll>();
		slider.setVal((float)(ub.max_bet/small));
	}

	/// <summary>
	/// Pot-size bet: the pot, unless min_bet is at least the pot, in which case min_bet. For
	/// example, pot 12, min 4 and small 1 set the slider to 12.
	/// </summary>
	public void onePotClicked() {

		if(slider == null)
			slider = GameObject.Find("Slider").GetComponent<Scroll>();
		float minReq = (float)ub.min_bet;
		if(ub.min_bet < total)
			slider.setVal(total/((float)small));
		else
			slider.setVal(minReq/((float)small));
	}
	/// <summary>
	/// Half pot rounded to a whole number of small blinds. For example, a pot of 10 with small 0.5
	/// gives 5, which is 10 units on the slider. If min_bet is not below that, min_bet is used
	/// instead.
	/// </summary>
	public void halfPotClicked() {
		if(slider == null)
			slider = GameObject.Find("Slider").GetComponent<Scroll>();
		float minReq = (float)ub.min_bet;
		float val = total/ 2;
		//round to a multiple of the small blind
		val = (float)(small *(Math.Round((val/small))));
		if(ub.min_bet < val)
			slider.setVal((val)/((float)small));
		else
			slider.setVal(minReq/((float)small));
	}
	/// <summary>
	/// Opens the hand-ranking chart as an added scene and holds the queue through handVisbile until
	/// HndDestroy.
	/// </summary>
	public void HndCliked(){
		if(handVisbile)
			return;
		optionCanvas.enabled = false;
		handVisbile = true;
		if(userBetMngr.visibile())
			userBetMngr.hideAll();
		SceneManager.LoadScene("hands",LoadSceneMode.Additive);
	}
	public void HndDestroy(){
		if(userBetMngr.active && !userBetMngr.visibile() && !coach.visible())
			userBetMngr.showAll();
		handVisbile = false;
	}
	/// <summary>
	/// Converts slider units to money, dropping any part below one small blind. For example, small
	/// 0.5 and val 7.4 give 3.7 - 0.2 = 3.5.
	/// </summary>
	public void sliderChanged(float val){
		double bet = small*val - ((small*val)%small);
		userBetMngr.updateBet(val , ub.smallSize);
		cur_slider = bet;
	}

	public XmlParser getParser(){
		return parser;
	}

	public void resetParser(){
		parser = new XmlParser();
	}

	/// <summary>
	/// Moves all seats' bet chips into potChips and drops duplicate entries. Then it sends
	/// ceil(count × ratio) chips, starting at chipCnt, to dest. For example, 20 chips at 0.25 move
	/// chips 0 to 4; a later last win moves the remaining 15.
	/// </summary>
	public IEnumerator winAnimation(Vector3 dest,float winSumRatio,bool lastWin){
		float y = 0.2f;
		float x = 0;

		foreach(PlayerGui p in players) {////
			potChips.AddRange(p.allChips);
			p.allChips.Clear();
		}
		for(int i = potChips.Count-1; i >=1; i--)
		 for(int j = i-1; j >=0; j--) {
			 if(potChips[i] == potChips[j]) {
				 potChips.RemoveAt(j);
				 // Removing index j moves the element at i down by one, so i is lowered to keep
				 // pointing at it.
				 i--;
			 }
		 }
		double cnt = Mathf.Ceil(potChips.Count*winSumRatio);
		if(lastWin)
			cnt = potChips.Count - chipCnt;
		for(int i = chipCnt; i < chipCnt+cnt ; i++)
		{
			if(i >= potChips.Count) break;
			GameObject go = potChips[i];
			go.GetComponent<Renderer>().enabled = true;
			chipsAnim anim = go.GetComponent<chipsAnim>();
			Vector3 pos = dest;
			pos.x += x;
			pos.y += y;
			anim.play(pos,InitMode || Config.no_delay ? 0f : 0.02f,this,true ,false,"winAnimation "+i);
			x+=0.015f;
			y+=0.015f;
			// The fan offsets restart at each chip index that is a multiple of 10, so a pile never
			// runs too far from the winner.
			if(i%10==0) {// i overflow
				x = 0;
				y =0.2f;
			}
			yield return new WaitForSeconds(InitMode || Config.no_delay ? 0f : 0.02f);//0.1
		}
		chipCnt += (int)cnt;
		if(chipCnt >= potChips.Count)
			chipCnt = 0;
	}
	/// <summary>
	/// Splits sum into chips of 100, 50 and 10, with a leftover 5 adding one more to the count of
	/// 10s, and the rest as single chips. For example, 187 gives 1, 1, 4 and 2. Each group gets its
	/// own column 0.17 apart, and the chips are added to the seat's allChips with tag chipTag.
	/// </summary>
	public void chipsAnimation(float sum,GameObject chip,GameObject dest, PlayerGui PlyrPtr){

		allChips = new List<GameObject>();
		float red=0;
		float green =0;
		float blue = 0;
		float black = 0;
		List<int> indx = new List<int>();
		float dx = 0,dy = 0;
		if(sum >= 100){
			black = Mathf.Floor(sum/100);
			sum -= black*100;
		}
		if(sum >= 50){
			blue = Mathf.Floor(sum/50);
			sum -= blue*50;
		}
		if(sum >= 10){
			green = Mathf.Floor(sum/10);
			sum -= green*10;
		}
		if(sum >= 5){
			green++;
			sum -= 5;
		}
		if(sum > 0){
			red = sum;
		}
		//red first --------------
		
		int grade =0;//how musch chips stacks : red=1 , blue+green=2 , black=3
		for(int i = 0 ; i < red ; i++){
			GameObject go =  GameObject.Instantiate(chip);
			go.transform.parent = PlyrPtr.player.transform;
			go.transform.position = new Vector3(chip.transform.position.x,chip.transform.position.y,chip.transform.position.z);
			go.transform.localScale = new Vector3(chip.transform.localScale.x,chip.transform.localScale.y,chip.transform.localScale.z);
			SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
			sr.sprite = Resources.Load("chips/red_chip",typeof(Sprite)) as Sprite;
			allChips.Add(go);
			indx.Add(grade);//for x clac
		}//red last --------------

		//blue-green ---------
		if(green > 0)
			grade ++;
		for(int i = 0 ; i < green ; i++){
			GameObject go =  GameObject.Instantiate(chip,chip.transform.position,chip.transform.rotation);
			go.transform.parent = PlyrPtr.player.transform;
			go.transform.localScale = new Vector3(chip.transform.localScale.x,chip.transform.localScale.y,chip.transform.localScale.z);
			SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
			sr.sprite = Resources.Load("chips/blue_chip",typeof(Sprite)) as Sprite;
			allChips.Add(go);
			indx.Add(grade);//for x clac
		}
		if(blue > 0)
			grade ++;
		for(int i = 0 ; i < blue ; i++){
			GameObject go =  GameObject.Instantiate(chip,chip.transform.position,chip.transform.rotation);
			go.transform.parent = PlyrPtr.player.transform;
			go.transform.localScale = new Vector3(chip.transform.localScale.x,chip.transform.localScale.y,chip.transform.localScale.z);
			SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
			sr.sprite = Resources.Load("chips/green_chip",typeof(Sprite)) as Sprite;
			allChips.Add(go);
			indx.Add(grade);//for x clac
		}//blue-green ---------

		//black

		if(black > 0)
			grade ++;
		for(int i = 0 ; i < black ; i++){
			GameObject go =  GameObject.Instantiate(chip,chip.transform.position,chip.transform.rotation);
			go.transform.parent = PlyrPtr.player.transform;
			go.transform.localScale = new Vector3(chip.transform.localScale.x,chip.transform.localScale.y,chip.transform.localScale.z);
			SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
			sr.sprite = Resources.Load("chips/black_chip",typeof(Sprite)) as Sprite;
			allChips.Add(go);
			indx.Add(grade);//for x clac
			//for now we dont need y points
		}
		// Seats below mid stack their chips downward and the rest upward, so chips sit on the
		// table side of each seat.
		int mid = Config.OldGui ? 2 : 9;

		//calc y
		if(PlyrPtr.id < mid)
			dy -= 0.2f;
		else
			dy += 0.2f;
		for(int i = allChips.Count-1 ; i >= 0; i--){//First invisible for animation
			GameObject c = allChips[i];
			c.GetComponent<Renderer>().enabled = true;
			chipsAnim anim = c.GetComponent<chipsAnim>();
			Vector3 pos = dest.transform.position;
				pos.x += dx + indx[i]*0.17f ;
				pos.y += dy ;
			anim.play(pos,InitMode || Config.no_delay ? 0f : 0.05f,this,false ,(grade >= 1),"chipsAnimation "+i);
			if(PlyrPtr.id < mid)
			{
				dy += 0.01f;
				dx += 0.005f;
			}
			else{
				dy -= 0.01f;
				dx -= 0.005f;
			}
		}//---------


		//current == -------
		dx = 0;
		dy = 0;
		//calc y
		if(PlyrPtr.id < mid)
			dy -= 0.2f;
		else
			dy += 0.2f;
		// When there is more than one kind of chip, a second pass gives each chip a single-pile
		// target through play2 as well.
		if(grade >= 1) {
			for(int i = allChips.Count-1 ; i >= 0; i--){
				GameObject c = allChips[i];
				chipsAnim anim = c.GetComponent<chipsAnim>();
				Vector3 pos = dest.transform.position;
					pos.x += dx;
					pos.y += dy;
				anim.play2(pos , 0.05f);
				if(PlyrPtr.id < mid)
				{
					dy += 0.01f;
					dx += 0.005f;
				}
				else{
					dy -= 0.01f;
					dx -= 0.005f;
				}
			}//----
		}
		chip.GetComponent<Renderer>().enabled = false;
		PlyrPtr.allChips.AddRange(allChips);
		foreach(GameObject c in allChips)
			c.tag = "chipTag";
	}
	///

	//chips to pot
	public void chipsToPot(List<GameObject> allChips) {
		float x = 0;
		float y = 0.2f;
		Vector3 coord = totalBullet.transform.position;
		int d = 0;
		foreach(GameObject c in allChips) {
			c.GetComponent<Renderer>().enabled = true;
			chipsAnim anim = c.GetComponent<chipsAnim>();
			Vector3 pos = coord;
			pos.x += x;
			pos.y += y;
			anim.play(pos,0.2f,this,false,false," chipsToPot "+d);
			x+=0.015f;
			y+=0.015f;
			d++;
		}
		potChips.AddRange(allChips);
	}
	public void destroy(UnityEngine.Object o){
		UnityEngine.Object.Destroy(o,0);
	}
	/// <summary>
	/// Replaces a seat's cards when both are given, then turns every listed seat face up.
	/// </summary>
	public void show_cards(List<XPlayer> xplayers){
		foreach (XPlayer i in xplayers) {
			if (i.card0 != null && i.card1 != null){
				players[i.p_index].updateCards(i.card0, i.card1);
			}
			players[i.p_index].showCards();
		}
	}

	public void updateLocalPoints(string str){
		if(Score.activeSelf){
			Text txt = Score.GetComponentInChildren<Text>();
			txt.text = str;
		}
	}
	/// <summary>
	/// Adds level to the saved score for XML or session play and keeps it at 0 or above. In try
	/// games the delta is ignored once the score passes 10. The score picks a level image, for
	/// example 45 gives level 4.
	/// </summary>
	public void updateLevelAndStat(int level){
		if(Config.gameType == GameType.RecordGame || Config.gameType == GameType.HeadsUp)//for now we dont need level in record mode
			return;
		int scoreVal  = 0;
		if(Config.gameType == GameType.XML)
			scoreVal  = Config.serial.get_level().XmlScore;
		else if(Config.gameType == GameType.Seassion)
			scoreVal  = Config.serial.get_level().SessionScore;
		else if(Config.gameType == GameType.HeadsUp)
			scoreVal  = Config.serial.get_level().HeadsUpScoreWins -  Config.serial.get_level().HeadsUpScoreLose;
		if(Config.TryGame && scoreVal > 10)//if in try mode, dont add the delta to existing score
			level = 0;
		scoreVal += level;
		if(scoreVal < 0 )//score must be not less than zero
			scoreVal = 0;
		string levelStr = "0";
		if(scoreVal < 10)
			levelStr = "1";
		else if(scoreVal < 20)
			levelStr = "2";
		else if(scoreVal < 40)
			levelStr = "3";
		else if(scoreVal < 80)
			levelStr = "4";
		else if(scoreVal < 120)
			levelStr = "5";
		else if(scoreVal < 200)
			levelStr = "6";
		else if(scoreVal < 300)
			levelStr = "7";
		else if(scoreVal < 400)
			levelStr = "8";
		else if(scoreVal < 500)
			levelStr = "9";
		else
			levelStr = "10";
		Text txt = Score.GetComponentInChildren<Text>();
		string scoreStr = "Score: ";
		txt.text = scoreStr+scoreVal;

		Image img = GameObject.Find("Level").GetComponentInChildren<Image>();
		levelStr = "New/Table/TopPanel/Level/"+levelStr;
		img.sprite = Resources.Load(levelStr , typeof(Sprite)) as Sprite;
		Config.serial.get_level().GameRound = Config.GameRound;
		if(Config.gameType == GameType.XML)
			Config.serial.get_level().XmlScore = scoreVal;
		else if(Config.gameType == GameType.Seassion || Config.gameType == GameType.RecordGame)
			Config.serial.get_level().SessionScore = scoreVal;
		Config.userStat.SaveStateToFile();
	}

	//GUI debug text--------------------
	public static List<string> printList = new List<string>();
	/// <summary>
	/// Replaces MonoBehaviour.print for this class: each message is added to Config.LOG as well as
	/// the Unity log.
	/// </summary>
	public static void print(string txt){
		Config.LOG += txt + "\n";
		Debug.Log(txt);

	}
	/// <summary>
	/// Lights round(val × 13) of the 13 segments and sets the rest to unlit. For example, 0.6
	/// lights 8: segments 0 to 2 in shade 1, 3 to 5 in shade 2, and 6 to 7 in shade 3.
	/// </summary>
	void changeAgrBar(float val) {//val in range 0..1
		if(Config.gameType != GameType.Seassion && Config.gameType != GameType.RecordGame)
			return;
		int litSegments = Mathf.RoundToInt(val*13);
	 	foreach(GameObject go in agrArray) {
			SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
			sr.sprite = barSpritesArray[0];
		}
		if(val > 0) {
				for(int i = 0 ; i < litSegments ; i++){
					int spriteIndx = (i < 3) ? 1 : (i < 6 ) ? 2 : (i < 9 ) ? 3: (i < 11  ? 4 : 5 );
					agrArray[i].GetComponent<SpriteRenderer>().sprite = barSpritesArray[spriteIndx];
				}
		}
		Config.userStat.SaveStateToFile();
	}

	/// <summary>
	/// Chapter for a session's lesson break. For example, GameRound 30 with a factor of 10 gives
	/// chapter 2.
	/// </summary>
	int xmlChap() {
		return Config.GameRound / Config.XmlInGameFactor - 1;
	}

	/// <summary>
	/// Loads the named training file and runs the chapter given by xmlChap. It returns false when
	/// the file is missing or any step throws, and start_game then falls back to engine play.
	/// </summary>
	bool nextXml() {
		try {
			if(xmlFiles.Count == 0)
				loadFiles();
			XmlFile trainingFile = null;
			foreach(XmlFile xmlFile in xmlFiles) {
				if(xmlFile.name == Config.XmlTrainingFileName) {
					trainingFile = xmlFile;
					break;
				}
			}
			if(trainingFile != null) {
				xml2gui = new Xml2Gui(this,false);
				callBack = xml2gui;
				xml2gui.parse_file(trainingFile.val,xmlChap());
				xml2gui.oneChap(xmlChap(),getParser());
			} else {
				print("Can't find xml "+Config.XmlTrainingFileName);
				return false;
			}
		} catch {
			return false;
		}
		return true;
	}
	/// <summary>
	/// Reuses or creates the engine bridge and points it back at this script. Coaching on all four
	/// streets is added only in sessions.
	/// </summary>
	void nextGui() {
		if(eng2gui == null) {
			eng2gui = new Engine2Gui(this, Config.gameType);
		}
		if(eng2gui.gm != this) {
			eng2gui.gm = this;
		}
		List<Coach> coaches = new List<Coach>();
		if(Config.gameType == GameType.Seassion){
			coaches.Add(Coach.PreFlop);
			coaches.Add(Coach.Flop);
			coaches.Add(Coach.Turn);
			coaches.Add(Coach.River);

		}
		eng2gui.simpleFullTable(Config.XmlInGameFactor,coaches);
		callBack = eng2gui;
	}

	//async start game
	public void run_game(bool xml){
		_xml = xml;
		_start_game = true;
	}

	bool _xml;
	bool _start_game = false;
	void start_game(){
		_start_game = false;
		if (_xml) {
			if(!nextXml())
				nextGui();
		}
		else{
			nextGui();
		}
	}
	public void saveGameRound() {
		Config.serial.get_level().GameRound = Config.GameRound;
		Config.serial.save();
	}

	public void loadGameRound() {
		Config.GameRound = Config.serial.get_level().GameRound;
	}

	public static void saveMoney(double money) {
		Config.serial.get_level().money = money;
		Config.serial.save();
	}

	/// <summary>
	/// A saved stack under 20 big blinds is replaced by 90 big blinds and saved. For example, with
	/// Big at 2, a stack under 40 becomes 180.
	/// </summary>
	public static double loadMoney() {
		double mon = Config.serial.get_level().money;
		if(mon < 20*EngineConfig.Big){//if less then 20 BB we return 90 BB, its out users friendlyness
			saveMoney(90*EngineConfig.Big);
			return 90*EngineConfig.Big;
		}
		else
			return mon;
	}
	/// <summary>
	/// Sent only when the server is in use, the record beats the known minimum and a user name is
	/// set. The server's minimum is read again from the first line of its reply before posting, and
	/// any error is ignored.
	/// </summary>
	void updateRecordInServer(double record){
		if(Config.useServer && record > Config.ServerMinRecord && Config.serial.get_level().userName != ""){
			try{
				string[] minRecordLines =  Config.client.SendRequestCheckMinRecord().Split('\n');
				if(minRecordLines.Length > 0 && minRecordLines[0] != "")
					Config.ServerMinRecord =  Convert.ToDouble(minRecordLines[0], System.Globalization.CultureInfo.InvariantCulture);//"x\n" - STATUS_CML
				else 
					Config.ServerMinRecord = 0;
				if(record > Config.ServerMinRecord){
					Config.client.SendRequestNewEntery(Config.key,Config.serial.get_level().userName,record.ToString());
					Config.client.Disconnect();
				}
			}catch{
				//CONNECTION_TIMEOUT
			}
		}
	}

	/// <summary>
	/// Files under 1000 bytes are ignored. Otherwise the image becomes the user sprite and
	/// has_facebook is set. Any error is logged and clears has_facebook.
	/// </summary>
	void LoadImageFromFile() {
		try {
		GameObject go = GameObject.FindGameObjectWithTag("userSprite");
		SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
		byte[] file = File.ReadAllBytes(Config.ProfileImagePath);
		if(file.Length < 1000)
			return;
		Texture2D tex = new Texture2D(1,1,TextureFormat.ARGB32 , false);
		tex.LoadImage(file);
		Sprite spr = Sprite.Create(tex , new Rect(0.0f,0.0f,tex.width,tex.height) , new Vector2(0.5f , 0.5f));
		sr.sprite = spr;
		go.transform.localScale = new Vector3(1.9f,2f,0.0f);
		sr.enabled = false;
		sr.enabled = true;
		has_facebook = true;
		} catch(Exception e) { print("LoadImageFromFile failed: "+e); has_facebook = false; }
	}
	/// <summary>
	/// Counts the result, saves it and shows the result scene on top. That scene's reply comes back
	/// through headsUpMessage.
	/// </summary>
	public void headsUpWin(){
		GetComponent<AudioSource>().PlayOneShot(HeadsUpWinSound);
		Config.serial.get_level().HeadsUpScoreWins++;
		Config.serial.save();
		Config.generalMessage = "You Win!";
		SceneManager.LoadScene("HeadsUpMessage",LoadSceneMode.Additive);
	}
	public void headsUpLose(){
		GetComponent<AudioSource>().PlayOneShot(HeadsUpLoseSound);
		Config.serial.get_level().HeadsUpScoreLose++;
		Config.serial.save();
		Config.generalMessage = "You Lose :(";
		SceneManager.LoadScene("HeadsUpMessage",LoadSceneMode.Additive);
	}

	/// <summary>
	/// The skip button appears only when more than two events are still queued after a fold.
	/// </summary>
	void showSkipRoundBtn(){
		if(actionS.Count > 2)
		 skipRoundBtn.SetActive(true);
	}
	void hideSkipRoundBtn(){
		skipRoundBtn.SetActive(false);
	}

	/// <summary>
	/// Drops every queued event before the next init_table, from both the queue and the history,
	/// but only when that table is more than one event ahead.
	/// </summary>
	public void skipClicked(){
		int index = actionS.FindIndex(i => (i.type == (XElement.Xtype.init_table)));
		hideSkipRoundBtn();
		if(index > 1){
			if(actionS.Count >= index)
				actionS.RemoveRange(0,index);
			else
				actionS.Clear();
			if(actionScopy.Count >= index)
				actionScopy.RemoveRange(0,index);
			else
				actionScopy.Clear();
		}
	}

	/// <summary>
	/// Chooses the buy screen entry: subject 0 for XML, 3 for sessions and 2 for the other modes.
	/// For the lesson modes the chapter follows a fixed order.
	/// </summary>
	public BuyScreen setBuyScreen(){
		BuyScreen bs = new BuyScreen();
		bs.subject = Config.gameType == GameType.XML ? 0 : Config.gameType == GameType.Seassion ? 3 : 2;//0 = xml || 3 = session || 2 = lesson
		if(Config.gameType == GameType.XML)//0 = xml
		{
			bs.chapter = xmlFileIndex - 1;  
		}
		else if(bs.subject == 2)//2 = lesson
		{
			if(Config.gameType == GameType.HandCombinations)
			{
				bs.chapter = 0;
			}
			else if(Config.gameType == GameType.PreFlopOddsSD)
			{
				bs.chapter = 1;
			}
			else if(Config.gameType == GameType.PreFlopOddsFlop)
			{
				bs.chapter = 2;
			}
			else if(Config.gameType == GameType.PreFlopRange)
			{
				bs.chapter = 3;
			}
			else if(Config.gameType == GameType.FlopPotOdds)
			{
				bs.chapter = 4;
			}
			else if(Config.gameType == GameType.TurnPotOdds)
			{
				bs.chapter = 5;
			}
		}
		else if(bs.subject == 3)//3= sesion
		{
			bs.chapter = 2;
		}
		return bs;
	}
	/// <summary>
	/// "yes" starts another game in the current mode; any other reply goes back to the menu.
	/// </summary>
	public void headsUpMessage(string id){
		if(id == "yes"){
			gameRun();
		}
		else{
			GoToMenu();
		}
	}
	public List<XmlFile> getxmlFiles(){
		return xmlFiles;
	}
	/// <summary>
	/// Shows the subject name with the current hand count, for example "Subject: 3".
	/// </summary>
	void updateChapterTM(){
		chapterTM.text = Config.SubjectName+": "+roundCount;
	}
}
