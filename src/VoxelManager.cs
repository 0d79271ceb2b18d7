using Sirenix.OdinInspector;
using UnityEngine;
using VoxelBusters.NativePlugins;

/// <summary>
/// Questo script ha la funzione di connettere le funzioni del pacchetto di Voxel con i pulsanti
/// </summary>

public class VoxelManager : MonoBehaviour
{
	public GlobalController Global;

	[FoldoutGroup("SHARE/Facebook", 0)]
	[Space(5f)]
	public string textShareFacebook;
	[FoldoutGroup("SHARE/Facebook", 0)]
	[Space(10f)]
	public string urlShareFacebook;
	[FoldoutGroup("SHARE/Facebook", 0)]
	[Space(10f)]
	public Texture2D facebookImageSprite;
	[FoldoutGroup("SHARE/Facebook", 0)]
	[Space(10f)]
	[Header("Messaggio nel caso in cui non sia supportata la funzione")]
	public string messageToastFacebook;

	[FoldoutGroup("SHARE/Message", 0)]
	[Space(5f)]
	public string textShareSingleMessage;

	[FoldoutGroup("SHARE/URL", 0)]
	[Space(5f)]
	public string textShareURL;
	[FoldoutGroup("SHARE/URL", 0)]
	[Space(5f)]
	public string urlShareURL;

	[FoldoutGroup("SHARE/Image", 0)]
	[Space(5f)]
	public string textShareImage;
	[FoldoutGroup("SHARE/Image", 0)]
	[Space(5f)]
	[InfoBox("Se è nullo non viene inserito nella condivisione", InfoMessageType.Info)]
	public string urlShareImage;
	[FoldoutGroup("SHARE/Image", 0)]
	[Space(5f)]
	public Texture2D spriteShareImage;

	/// <summary>
	/// Static handle used by other scripts, such as UiManager, to reach this component.
	/// </summary>
	public static VoxelManager instance;

	private Leaderboard _curLeadboard;
	private int m_productIter;
	private BillingProduct[] m_products;
	private bool m_productRequestFinished;

	#region Tutti i bool presenti per sapere se una funzione é utilizzabile dal produttore
	[Header("funzionalità dello script da gestire con Toggle")]
	public bool checkInternetConnection = true;
	public bool useLeabordAndroidVoxel = true;
	public bool useGameCenter = true;
	[Header("Informazioni della leadboard")]
	public int MAX_RESULTS_PER_PAGE = 10;
	public bool canRateApp = true;
	[FoldoutGroup("SHARE", 0)]
	[Space(10f)]
	public bool canShareWithFacebook = true;
	[FoldoutGroup("SHARE", 0)]
	[Space(10f)]
	public bool canShareGeneric = true;

	private int firstInit = -1;
	public static bool isConnectedOnInternet = true;

	//all'avvio setta la classe di Voxel per far partire le sue componenti
	void Awake()
	{
		// The first instance registers itself; later ones leave the static reference as it is.
		if(instance == null)
		{
			instance = this;
		}
		else
		{
			if(instance == this)
			{
				Destroy(instance);
			}
		}
		if(checkInternetConnection)
		{
			NPBinding.NetworkConnectivity.Initialise();
		}
		// Sign-in also loads the save data through SetDatabase, so it runs in Awake before other
		// Start methods.
		if(useLeabordAndroidVoxel || useGameCenter)
		{
			AuthenticateOnGameService();
		}
	}
	#endregion
	#region Start e Update
	void Start()
	{
		InitialiseCloudService();
		// Product list taken from plugin settings at start.
		m_products = NPSettings.Billing.Products;
	}

	public void Update()
	{
		// Polls connectivity every frame in addition to the change event, so OfflineMode is called
		// every frame after the first.
		CheckConnectivityRunTime();
	}

	void OnEnable()
	{
		NetworkConnectivity.NetworkConnectivityChangedEvent	+= NetworkConnectivityChanged;
	}

	void OnDisable()
	{
		NetworkConnectivity.NetworkConnectivityChangedEvent	-= NetworkConnectivityChanged;
	}


	public void CheckConnectivityRunTime()
	{
		NetworkConnectivityChanged(NPBinding.NetworkConnectivity.IsConnected);
	}

	private void NetworkConnectivityChanged(bool _isConnected)
	{
		isConnectedOnInternet	= _isConnected;
		// The first report only records the state; later reports notify the global controller.
		if(firstInit == -1)
		{
			firstInit = 0;
		}else
		{
			//chiama una funzione del Global Controller che gestisce il cambio diretto in modalitá offline
			Global.OfflineMode(isConnectedOnInternet);			
		}
		
	}
	#endregion

	#region Footer Menu Option
	/// <summary>
	/// Metodo per chiamare il pannello degli Achievements gestito da Voxel
	/// </summary>
	public void ShowAchievementsWithNative()
	{
		NPBinding.GameServices.ShowAchievementsUI(
			(_error) => {
			}
		);		
	}
	#endregion
	#region Helper Methods      
	/// <summary>
	/// Metodo da chiamare per farsi dare il database, il bool deve corrispondere allo stato 
	/// di chi ha chiamato il metodo
	/// </summary>
	/// <param name="AuthenticatedStatus"></param>
	public void SetDatabase(bool AuthenticatedStatus)
	{
		// When signed in, the first start with online services uploads local data, otherwise the
		// cloud copy is read; when not signed in the local copy is used.
		if(AuthenticatedStatus)
		{
			if(Global.firstStartWithOnlineServices)
			{
				Global.WriteOnlineDatabase();
			}else
			{
				Global.ReadOnlineDatabase();

			}
		}else
		{
			Global.ReadLocalDatabase();
		}
	}
	#region Login and Logout methods

	/// <summary>
	/// Metodo del Cloud di Voxel per fare il login con le impostazioni del telefono
	/// </summary>
	public void AuthenticateOnGameService()
	{
		// Already signed in takes the online branch; with services unavailable nothing is asked
		// here, and GlobalController.Start reads the local data.
		if (!NPBinding.GameServices.LocalUser.IsAuthenticated && NPBinding.GameServices.IsAvailable())
		{
			NPBinding.GameServices.LocalUser.Authenticate(
				(_success, _error) => {
					if (_success)
					{
						SetDatabase(true);				
					}
					else
					{
						SetDatabase(false);
					}
				});
		}else if (NPBinding.GameServices.LocalUser.IsAuthenticated)
		{
			SetDatabase(true);
		}
	}

	public bool IsAuthenticated()
	{
		return NPBinding.GameServices.LocalUser.IsAuthenticated;
	}

	/// <summary>
	/// Metodo per fare il logout dei giochi di iOs
	/// </summary>
	public void LogOutGameService()
	{
		if (NPBinding.GameServices.LocalUser.IsAuthenticated && NPBinding.GameServices.IsAvailable())
		{
			NPBinding.GameServices.LocalUser.SignOut(
				(bool _success, string _error) => {    
				});   			
		}
	}
	#endregion
	#region ReportProgress
	/// <summary>
	/// Questo metodo fa la chiamata ad aggiornare l'achievements usando l'id Voxel
	/// to set progress in the giving achievement
	/// </summary>
	/// <param name="_achievementGID">He achievement's global identifier.</param>
	/// <param name="_progress">The current progress value.</param>
	public void ReportProgressWithGlobalID(string _achievementGID, double _progress, double _noOfStepsRequiredToUnlock)
	{
		// Converted to a percentage: 3 of 10 steps reports 30.
		double _progressValue = (_progress / _noOfStepsRequiredToUnlock) * 100;
		NPBinding.GameServices.ReportProgressWithGlobalID(_achievementGID, _progressValue,
			(bool _status, string _error) => {
			});
	}
	#endregion
	#region Metodi che usa il Cloud di Voxel
	/// <summary>
	/// Metodo per avviare il sistema di save con Voxel
	/// </summary>
	public void InitialiseCloudService()
	{
		NPBinding.CloudServices.Initialise();
	}
	/// <summary>
	/// Metodo per settare i valori da salvare
	/// </summary>
	/// <param name="key"></param>
	/// <param name="value"></param>
	public void SetLong(string key, long value)
	{
		NPBinding.CloudServices.SetLong(key, value);
	}
	/// <summary>
	/// Metodo per ricevere i dati salvati dalla chiave passata
	/// </summary>
	/// <param name="key"></param>
	/// <returns></returns>
	public long GetLong(string key)
	{
		return NPBinding.CloudServices.GetLong(key);
	}

	public void SetLongDebug(string key)
	{
		NPBinding.CloudServices.SetLong(key, 1000);
	}

	public void GetLongDebug(string key)
	{
		NPBinding.CloudServices.GetLong(key);
	}

	private void OnKeyValueStoreDidInitialise(bool _success)
	{
		if( _success )
		{
			//successfully initialized cloud service			
		}
		else
		{
			//failed to initialize cloud service
		}
	}

	private void OnKeyValueStoreDidSynchronise(bool _success)
	{
		if( _success )
		{
			//successfully synchronized
		}
		else
		{
			//failed to synchronize
		}
	}
	#endregion
	#region Classifica
	/// <summary>
	/// Metodo per creare una classifica tramite Voxel
	/// </summary>
	/// <param name="_leaderboardGID"></param>
	/// <returns></returns>
	private Leaderboard CreateLeaderboardWithGlobalID(string _leaderboardGID)
	{
		Leaderboard _leaderboard = NPBinding.GameServices.CreateLeaderboardWithGlobalID(_leaderboardGID);
		// Caps fetched entries at 10 regardless of MAX_RESULTS_PER_PAGE.
		_leaderboard.MaxResults = 10;
		return _leaderboard;
	}

	/// <summary>
	/// Metodo di Voxel gestito per far apparire il pannello della classifica tramite il risultato salvato su Cloud
	/// </summary>
	public void ShowLeaboardWithNative()
	{
		// Show all leaderboards that are part of current game
		NPBinding.GameServices.ShowLeaderboardUIWithGlobalID(
			"Global score",
			eLeaderboardTimeScope.ALL_TIME,			
			(_error) => {
			}
		);
	}
	/// <summary>
	/// Metodo di Voxel gestito per far apparire il pannello della classifica tramite un altro risultato salvato su Cloud
	/// </summary>
	public void ShowLeaboardWithNative(string leaderboad_id)
	{
		// Show all leaderboards that are part of current game
		NPBinding.GameServices.ShowLeaderboardUIWithGlobalID(
			leaderboad_id,
			eLeaderboardTimeScope.ALL_TIME,			
			(_error) => {
			}
		);
	}
	#endregion
	#region Score
	/// <summary>
	/// Questo metodo fa la chiamata ad aggiornare il punteggio usando l'id Voxel
	/// to set the score in leaderboard.
	/// </summary>
	/// <param name="leaderboad_id">The leadeboard global identifier.</param>
	/// <param name="score">The score value</param>
	public void ReportScoreLeaderboard(string leaderboad_id, long score)
	{
		NPBinding.GameServices.ReportScoreWithGlobalID(leaderboad_id, 
			score, 
			(bool _success, string _error) => {
			});
	}
	#endregion
	#region Rate Native
	/// <summary>
	/// Metodo per chiedere una recensione
	/// </summary>
	public void RateApp()
	{
		// The toggle lets the rating prompt be turned off without removing buttons.
		if(canRateApp)
		{

			NPBinding.Utility.RateMyApp.AskForReviewNow();
		}
	}
	#endregion
	#endregion
}
