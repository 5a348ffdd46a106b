/*
 * Immediate-mode GUI front end for the game. OnGUI dispatches on displayMode to one draw method
 * per screen, laid out on a grid by getLayoutRect. Buttons either switch displayMode locally or
 * send a UIEvent through UICom.NotifyGame. OnGameEvent applies incoming game events, switching
 * screens and storing status values. Lives and the countdown come from Locator's life service,
 * first by a direct read and then by listeners.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI : MonoBehaviour, UIBase
{
    #region DISPLATMODE STUFF

    private enum Mode
    {
        SELECTLEVEL,
        SETTINGS,
        FACEBOOK,
		FACEBOOK_MAILBOX,
        GAME,
        SELECTBOOSTER,
        SELECTSECONDWIND,
        GAMEWON,
        GAMELOST
    }

    /// <summary>
    /// Defaults to SELECTLEVEL, and Start sets it explicitly as well; OnGUI falls back to the level
    /// select screen for any unmatched value.
    /// </summary>
    private Mode displayMode;

    #endregion

    #region DATA MAP STUFF

    private int time;
    private int life;

    #endregion

    #region DATA GAME STUFF

    /// <summary>
    /// Only assigned by the GAME_BOOSTER event, which is also the only path into SELECTBOOSTER, so
    /// drawBoosterSelect always sees a list.
    /// </summary>
    private List<Boosters.BoosterType> boosterTypes;
    private SecondWindType secondWindType;

    private int moveCount;
    private int score;
    private int starCur;
    private int starTotal;
    private int[] starMarks = new int[ 0 ];
    private string goalText;

    #endregion

    #region GUI ELEMNTS

    private string levelString = "1";

    #endregion

    #region MONOBEHAVIOUR FUNCTIONS

    void Start()
    {
        showLevelSelect();
        // Reads the current lives once here; after that, lifeListener and timeListener keep life
        // and time updated.
        life = Locator.GetLife().GetCurrentLives();
        UICom.RegisterUI( this );
        Locator.GetLife().AddTimeListener( timeListener );
        Locator.GetLife().AddLifeListener( lifeListener );
    }

    #region LISTENERS

    private void timeListener( int secsToLife )
    {
        time = secsToLife;
    }

    private void lifeListener( int lifeCount )
    {
        life = lifeCount;
    }

    #endregion

    /// <summary>
    /// Unity may call OnGUI several times per frame, once per GUI event, so each draw method
    /// rebuilds its whole screen on every call.
    /// </summary>
    void OnGUI()
    {
        switch( displayMode )
        {
            case Mode.SETTINGS:
                drawSettings();
                break;
			
			case Mode.FACEBOOK:
                drawFacebook();
                break;
			
			case Mode.FACEBOOK_MAILBOX:
				drawFacebookMailbox();
				break;
			
            case Mode.GAME:
                drawGame();
                break;

            case Mode.SELECTBOOSTER:
                drawBoosterSelect();
                break;

            case Mode.SELECTSECONDWIND:
                drawSecondWindSelect();
                break;

            case Mode.GAMEWON:
                drawGameWon();
                break;

            case Mode.GAMELOST:
				drawGameLost();
				break;

            case Mode.SELECTLEVEL:
            default:
                drawSelectLevel();
                break;
        }
    }

    #endregion

    #region DRAW FUNCTIONS

    void drawBoosterSelect()
    {
        // One extra column for the NONE button: three boosters give four columns across the single
        // row.
        int colCount = boosterTypes.Count + 1;

        drawButton( getLayoutRect( 1, colCount, 0, 0 ), "NONE", () =>
        {
            displayMode = Mode.GAME;
            UICom.NotifyGame( UIEvent.BOOSTERSELECT, new Dictionary<string, object>()
			{
				{ "use", false },
				{ "type", new List<Boosters.BoosterType>() { Boosters.BoosterType.None } } 
			} );
        } );

        for( int i = 0; i < boosterTypes.Count; i++ )
        {
            // drawButton invokes the callback synchronously during this iteration, so
            // boosterTypes[i] reads the current index.
            drawButton( getLayoutRect( 1, colCount, 0, i + 1 ), string.Empty + boosterTypes[ i ], () =>
            {
                displayMode = Mode.GAME;
                UICom.NotifyGame( UIEvent.BOOSTERSELECT, new Dictionary<string, object>()
				{
					{ "use", true },
					{ "type", new List<Boosters.BoosterType>() { boosterTypes[ i ] } } 
				} );
            } );
        }
    }

    void drawSecondWindSelect()
    {
        drawLabel( getLayoutRect( 1, 3, 0, 0 ), "GOAL NOT COMPLETE!" );
        drawLabel( getLayoutRect( 1, 3, 0, 1 ), "Do you want to use Second Wind: " + secondWindType );

        drawButton( getLayoutRect( 2, 3, 0, 2 ), "Yes", () =>
        {
            displayMode = Mode.GAME;
            UICom.NotifyGame( UIEvent.SECONDWINDSELECT, new Dictionary<string, object>()
			{
				{ "use", true } 
			} );
        } );

        // Declining sends use=false but leaves displayMode unchanged, so this prompt keeps drawing
        // until a game event switches the mode.
        drawButton( getLayoutRect( 2, 3, 1, 2 ), "Nop", () =>
        {
            UICom.NotifyGame( UIEvent.SECONDWINDSELECT, new Dictionary<string, object>()
			{
				{ "use", false } 
			} );
        } );
    }

    void drawGame()
    {
        drawLabel( getLayoutRect( 2, 16, 0, 0 ), "Moves Left: " + moveCount );
        drawLabel( getLayoutRect( 2, 16, 0, 1 ), "Score: " + score );

        string starPhases = string.Empty;

        // Joins the marks with slashes and no trailing separator: [100, 200, 300] becomes
        // "100/200/300".
        for( int i = 0; i < starMarks.Length; i++ )
        {
            starPhases = starPhases + starMarks[ i ] + ( i == starMarks.Length - 1 ? string.Empty : "/" );
        }

        drawLabel( getLayoutRect( 2, 16, 0, 2 ), "Stars: " + starCur + " / " + starTotal + ", " + starPhases );
        drawLabel( getLayoutRect( 2, 16, 0, 3 ), goalText );

        // The button sits in the right column of an 8-row grid while the labels use a 16-row grid,
        // so its cell is twice as tall.
        drawButton( getLayoutRect( 2, 8, 1, 0 ), "Quit Game", () =>
        {
            UICom.NotifyGame( UIEvent.ENDGAME, null );
        } );
    }

    void drawGameLost()
    {
        drawLabel( getLayoutRect( 1, 10, 0, 0 ), "GAME LOST!" );
        drawLabel( getLayoutRect( 1, 10, 0, 1 ), "Moves Left: " + moveCount );
        drawLabel( getLayoutRect( 1, 10, 0, 2 ), "Score: " + score );
        drawLabel( getLayoutRect( 1, 10, 0, 3 ), "Stars: " + starCur + " / " + starTotal );
        drawLabel( getLayoutRect( 1, 10, 0, 4 ), goalText );
        // The button's 2-row grid puts it in the lower half of the screen, below the five labels
        // on the 10-row grid.
        drawButton( getLayoutRect( 1, 2, 0, 1 ), "OK :(", () => { showLevelSelect(); } );
    }

    void drawGameWon()
    {
        drawLabel( getLayoutRect( 1, 10, 0, 0 ), "GAME WON!" );
        drawLabel( getLayoutRect( 1, 10, 0, 1 ), "Moves Left: " + moveCount );
        drawLabel( getLayoutRect( 1, 10, 0, 2 ), "Score: " + score );
        drawLabel( getLayoutRect( 1, 10, 0, 3 ), "Stars: " + starCur + " / " + starTotal );
        drawLabel( getLayoutRect( 1, 10, 0, 4 ), goalText );
        drawButton( getLayoutRect( 1, 2, 0, 1 ), "YAY! :)", () => { showLevelSelect(); } );
    }

    /// <summary>
    /// Switches the screen locally and also tells the game to show the map, so both sides move back
    /// to level selection together.
    /// </summary>
    void showLevelSelect()
    {
        displayMode = Mode.SELECTLEVEL;
        UICom.NotifyGame( UIEvent.SHOWMAP, null );
    }

    void drawSettings()
    {
        drawButton( getLayoutRect( 1, 6, 0, 0 ), Locator.GetLocalization().GetString( Dict.UI_CHANGE_LANGUAGE ), () =>
        {
            if( Locator.GetSettings().GetCurrentLanguage() == Language.EN )
            {
                Locator.GetSettings().SetCurrentLanguage( Language.TR );
            }
            else if( Locator.GetSettings().GetCurrentLanguage() == Language.TR )
            {
                Locator.GetSettings().SetCurrentLanguage( Language.EN );
            }
        } );

        drawButton( getLayoutRect( 1, 6, 0, 1 ), Locator.GetLocalization().GetString( Dict.UI_SFX ), () =>
        {
            return;
        } );

        drawButton( getLayoutRect( 1, 6, 0, 2 ), Locator.GetLocalization().GetString( Dict.UI_MUSIC ), () =>
        {
            return;
        } );
		
        drawButton( getLayoutRect( 1, 6, 0, 3 ), "Facebook Menu", () =>
        {
            displayMode = Mode.FACEBOOK;
        } );

        drawButton( getLayoutRect( 1, 6, 0, 5 ), Locator.GetLocalization().GetString( Dict.UI_BACK ), () => { showLevelSelect(); } );
    }

    void drawFacebook()
    {
        // Login
		if( !FB.IsLoggedIn )
		{
			drawButton( getLayoutRect( 1, 6, 0, 0 ), "Facebook Connect", () =>
			{
				Locator.GetFacebookManager().Login( null );
			} );
		}
		
		// Send Life
		if( FB.IsLoggedIn )
		{
			drawButton( getLayoutRect( 1, 6, 0, 2 ), "Send Life", () =>
			{
				Locator.GetFacebookManager().SendLifeToFriends( null );
			} );
		}
		
		// Post Feed -> Story
		if( FB.IsLoggedIn )
		{
			drawButton( getLayoutRect( 1, 6, 0, 3 ), "Post Feed Story (level 1, score 123, stars 3)", () =>
			{
				Locator.GetFacebookManager().PostFeedStory( 1, 123, 3 );
			} );
		}
		
		// Mailbox
		if( FB.IsLoggedIn )
		{
			drawButton( getLayoutRect( 1, 6, 0, 4 ), "Facebook Mailbox", () =>
			{
				displayMode = Mode.FACEBOOK_MAILBOX;
			} );
		}
		
        drawButton( getLayoutRect( 1, 6, 0, 5 ), Locator.GetLocalization().GetString( Dict.UI_BACK ), () => { displayMode = Mode.SETTINGS; } );
    }

    void drawFacebookMailbox()
    {
        // Queried on every OnGUI pass; Accept All consumes the same list instance that was counted
        // for the label.
        List<FacebookRequest> requests = Locator.GetFacebookManager().GetAllReceivedRequests();
        drawLabel( getLayoutRect( 1, 6, 0, 0 ), "Requests: " + requests.Count );
        drawButton( getLayoutRect( 1, 6, 0, 1 ), "Accept All", () =>
        {
            Locator.GetFacebookManager().ConsumeReceivedRequests( requests, null );
        } );
        drawButton( getLayoutRect( 1, 6, 0, 5 ), Locator.GetLocalization().GetString( Dict.UI_BACK ), () => { displayMode = Mode.FACEBOOK; } );
    }

    void drawSelectLevel()
    {
        // GUI.TextField returns the edited text, capped at 25 characters, and it must be stored
        // back to persist between passes.
        levelString = drawTextField( getLayoutRect( 3, 12, 1, 10 ), levelString );

        string lifeString =
            "Life: " +
                life +            
            "/" +
                Locator.GetLife().GetMaxLives() +
            " : " +
                time;
        
        // The life label alone is drawn in black; the color is restored to white so later controls
        // are unaffected.
        GUI.contentColor = Color.black;
        drawLabel( getLayoutRect( 3, 12, 0, 0 ), lifeString );
        GUI.contentColor = Color.white;

        drawButton( getLayoutRect( 3, 12, 1, 0 ), "Spend Life", () =>
        {
            Locator.GetLife().SpendLife();
        } );

        drawButton( getLayoutRect( 10, 12, 8, 0 ), "Exit", () =>
        {
            Application.Quit();
        } );

        drawButton( getLayoutRect( 3, 12, 1, 11 ), Locator.GetLocalization().GetString( Dict.UI_LOAD_LEVEL ), () =>
        {
            var par = new Dictionary<string, object>();
            // int.Parse throws on text that is not a whole number, in which case LOADGAME is not
            // sent.
            par.Add( "level", int.Parse( levelString ) );

            UICom.NotifyGame( UIEvent.LOADGAME, par );
        } );

        drawButton( getLayoutRect( 3, 6, 0, 5 ), Locator.GetLocalization().GetString( Dict.UI_SETTINGS ), () => { displayMode = Mode.SETTINGS; } );
        drawButton( getLayoutRect( 3, 6, 2, 5 ), Locator.GetLocalization().GetString( Dict.UI_LEVEL_EDITOR ), () => { Application.LoadLevel(1); } );
    }

    /// <summary>
    /// Splits the screen into a cols×rows grid and returns the middle two thirds of cell (x, y), in
    /// integer pixels. Example: 800×600 with cols 3, rows 12, x 1, y 10 gives cells 266×50 and
    /// Rect(310, 508, 177, 33).
    /// </summary>
    Rect getLayoutRect( int cols, int rows, int x, int y )
    {
        int screenWidth = Screen.width;
        int screenHeight = Screen.height;

        int buttonWidth = screenWidth / ( cols * 1 );
        int buttonHeight = screenHeight / ( rows * 1 );

        return new Rect(
            x * buttonWidth + ( buttonWidth / 6 ),
            y * buttonHeight + ( buttonHeight / 6 ),
            2 * buttonWidth / 3,
            2 * buttonHeight / 3 );
    }

    void drawButton( Rect pos, string text, Action callback )
    {
        // GUI.Button returns true only on the GUI event that completes a click, so the callback
        // runs once per click.
        if( GUI.Button( pos, text ) )
        {
            callback();
        }
    }

    string drawTextField( Rect pos, string text )
    {
        return GUI.TextField( pos, text, 25 );
    }

    void drawLabel( Rect pos, string text )
    {
        GUI.Label( pos, text );
    }

    #endregion

    #region UI INTERFACE

    /// <summary>
    /// The casts require boxed ints under the keys move, score, stars and type; a missing key
    /// throws, as does a value boxed as another type.
    /// </summary>
    public void OnGameEvent( GameEvent e, IDictionary<string, object> param )
    {
        switch( e )
        {
            case GameEvent.GAMESTART:
                displayMode = Mode.GAME;
                break;

            case GameEvent.GAME_STATUS_UPDATE:
                moveCount = ( int )param[ "move" ];
                score = ( int )param[ "score" ];
                starCur = ( int )param[ "stars" ];
                break;

            case GameEvent.GAMELOST:
                displayMode = Mode.GAMELOST;
                break;

            case GameEvent.GAMEWON:
                displayMode = Mode.GAMEWON;
                break;

            case GameEvent.GAME_SECONDWIND:
                // The integer is cast to the SecondWindType enum, which drawSecondWindSelect then
                // shows by name.
                secondWindType = ( SecondWindType )( int )param[ "type" ];
                displayMode = Mode.SELECTSECONDWIND;
                break;

            case GameEvent.GAME_BOOSTER:
                boosterTypes = ( List<Boosters.BoosterType> )param[ "available" ];
                displayMode = Mode.SELECTBOOSTER;
                break;
        }
    }

    #endregion
}
