/*
 * Post-movie screen that reads the scenario just played and works out whether a next scenario
 * exists, or whether this was DLC or the last level. Awake labels the next button and reveals a
 * random good quote after a delay. The button handlers load the next or same scenario, the wrap
 * party, or the main menu, each behind a white fade. _transitioning is set when a fade starts and
 * never cleared here, so later presses do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class MovieScreeningMenu : MonoBehaviour 
{
	private bool _transitioning;
	
	private MovieMakerScenario _currentScenario;
	
	private MovieMakerScenario _nextScenario;
	private bool _isLastLevel;
	
	private bool _isDLC;
	
	public AudioClip NextLevelSound;
	public AudioClip BackToMenuSound;
	
	public Text QuoteText;
	public Text NextLevelButtonText;
	
	public float QuoteTextRevealDelay = 2f;
    
    private static string[] GoodQuotes = new string[]
    {
    	"Nice day's Work!",
    	"Good job out there!",
    	"What a great film!",
    	"\"A New Classic\"",
    	"It's a hit!",
    	"Bravo!",
    	"A new genre of film!",
    	"Pass the popcorn!",
    	"Play it again!",
    	"The crowd demands a sequel!",
    	"A Tour de France!",
    	"It gives me chills!",
    	"Kid's choice award!",
    	"Direct to video!",
    	"Rowdy Crowd!",
    	"The theater sold out!",
    	"You're fired!",
    	"Hmm... total buzz kill.",
    	"A tough nutt to crack.",
    	"Giddyup!",
    	"Most Ambitious Movie (Award)",
    	"Shameless Oscar-bait.",
    	"Better as a TV Show",
    	"Good special effects! (Award)",
    	"The mark of an Auteur",
    	"Where can I buy the soundtrack?",
    	"Best On Screen Chemistry (Award)",
    	"I'll be quoting this for days!",
    	"When's the sequel?",
    	"What a great twist ending!",
    	"You've grown so much!",
    	"You've got a lot to learn",
    	"Back to the drawing board!",
    	"Best left on the editing floor",
    	"Golden Palms (Award)",
    };
    private static string[] BadQuotes = new string[]
    {
    	"Oh... they hate it...",
    	"The crowd is rowdy",
    };
    
    public string QuoteString
    {
    	set { QuoteText.text = value; }
    }
    
    public string NextLevelButtonString
    {
    	set { NextLevelButtonText.text = value; }
    }
    
    public void Awake()
    {
    	SetupForScenario(MovieMakerMenu.NextScenario);
    	
		// Unlocks the cursor so the menu buttons can be clicked.
		Screen.lockCursor = false;
		
		// The quote is hidden first, so it appears only after QuoteTextRevealDelay seconds, 2 by
		// default.
		QuoteText.gameObject.SetActive(false);
		QuoteString = GetRandomQuote(GoodQuotes);
		this.WaitAndCallback(QuoteTextRevealDelay,()=>{
			QuoteText.gameObject.SetActive(true);
		});
    }
    
    private void SetupForScenario(MovieMakerScenario scenario)
    {
    	_currentScenario = scenario;
    	
    	// All three fields are reset first, so a null scenario leaves no next scenario and the
    	// button reads "Next Scene >>".
    	_isDLC = false;
    	_isLastLevel = false;
    	_nextScenario = null;
    	
    	if (_currentScenario != null)
    	{
    		// DLC scenarios skip the lookup of a following scenario and lead to the wrap party.
    		if (_currentScenario.IsDLC)
    		{
    			// Move on to the DLC after party
    			_isDLC = true;
    		}
    		else
    		{
    			_nextScenario = ScenarioCollection.Instance.GetNextScenario(_currentScenario);
    			
    			// When the collection has no scenario after this one, it is the last level and the
    			// button reads "Wrap Party >>".
    			if (_nextScenario == null)
    			{
    				_isLastLevel = true;
    			}
    		}
    	}
    	
    	NextLevelButtonString = (_isDLC || _isLastLevel) ? "Wrap Party >>" : "Next Scene >>";
    }
    
    public void TweetVideo()
    {
    	// This uses MovieFilePath, not the OGV path used for playback.
    	string moviePath = MovieMakerGameController.MovieFilePath;
    	
    	if (!string.IsNullOrEmpty(moviePath))
    	{
	    	TwitterMessageHelper.TweetVideo(moviePath, null);
    	}
    }
    
    public void BackToMainMenu()
    {
    	if (_transitioning) return;
    	
    	PlayClip(BackToMenuSound);
    	
    	TransitionOut(() => { Application.LoadLevel("MovieMakerMenu"); });
    }
    
    /// <summary>
    /// First choice is the next scenario. Otherwise, with a current scenario, it goes to the wrap
    /// party whether or not it is DLC, since OpenDLCAfterParty calls OpenAfterParty. With neither,
    /// it returns to the main menu.
    /// </summary>
    public void NextLevel()
    {
    	if (_transitioning) return;
    	
    	if (_nextScenario != null)
    	{
    		LoadScenario(_nextScenario);
    	}
    	else if(_currentScenario != null)
    	{
    		if (_isDLC)
    		{
    			// Move on to the DLC after party
    			OpenDLCAfterParty();
    		}
    		else
    		{
    			OpenAfterParty();
    		}
    	}
    	else
    	{
    		BackToMainMenu();
    	}
    }
    
    public void ReplayLevel()
    {
    	if (_transitioning)
    	{
    		// A press during a fade logs an error and is ignored.
    		Debug.LogError("NO");
    		return;
    	}
    	
    	if (_currentScenario != null)
    	{
    		// Replay the current scenario
    		LoadScenario(_currentScenario);
    	}
    	else
    	{
    		// With no current scenario there is nothing to replay, so this falls back to the main
    		// menu.
    		BackToMainMenu();
    	}
    }
    
    private void LoadScenario(MovieMakerScenario scenario)
    {
    	PlayClip(NextLevelSound);
    	TransitionOut(() => 
    	{
    		MovieMakerMenu.LoadScenario(scenario);
    	});
    }
    
    public void TransitionOut(System.Action onComplete)
    {
    	_transitioning = true;
    	// Fades to white over 1.5 s, then runs onComplete, which loads the next scene.
    	CameraFade.StartAlphaFade(Color.white, false, 1.5f, 0f, onComplete, false);
    }
    
    private void OpenAfterParty()
    {
    	if (_transitioning) return;
    	
    	PlayClip(NextLevelSound);
    	TransitionOut(() => { Application.LoadLevel("MovieMakerWrapParty"); });
    }
    
    private void OpenDLCAfterParty()
    {
    	OpenAfterParty();
    }
    
    private void PlayClip(AudioClip clip)
    {
    	if (clip == null) return;
    	
    	// The clip plays at the listener's position so distance does not soften it; an
    	// AudioListener must exist in the scene.
    	AudioClipUtil.PlayClipAtPoint(clip, FindObjectOfType<AudioListener>().transform.position);
    }
    
    private string GetRandomQuote(string[] quotes)
    {
    	// The integer Random.Range excludes its maximum, so the index always lies within the
    	// array.
    	return quotes[Random.Range(0, quotes.Length)];
    }
}
