using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class CreditsManager : MonoBehaviour {

    /// <summary>
    /// Templates loaded from Resources in Awake; each credit line or logo is cloned from these.
    /// </summary>
    GameObject _creditsText;
    GameObject _creditsLogo;
    GameObject _canvas;

    [TooltipAttribute("Y anchored Position that the credits will fade out at")]
    public float creditFadeOutPosition;

    /// <summary>
    /// Describes the type of credit to show
    /// </summary>
    public enum CreditTypes
    {
        /// <summary>
        /// Drives a state machine: each value picks the delay to wait and what to create next.
        /// </summary>
        FIRSTSECTIONTEXT,
        TEXT,
        SUBSECTION,
        SECTION,
        MIRERELLOGO,
        MIRERELCOPYRIGHT,
        LOGO,
        NONE
    }

    GameObject _endLogo;

    [Header("Input Credit Texts here")]
    public List<CreditSection> credits = new List<CreditSection>();
    /// <summary>
    /// speed in pixels per second
    /// </summary>
    [Header("General Settings")]
    [Tooltip("speed in pixels per second")]
    public float creditScrollSpeed = 64;

    /// <summary>
    /// Text colors
    /// </summary>
    [Header("Text Colors")]
    public Color sectionColor = new Color(1.0f, 0.55f, 0.0f);
    public Color subSectionColor = Color.white;
    public Color textColor = Color.white;

    /// <summary>
    /// Text font size
    /// </summary>
    [Header("Font Sizes")]
    [Range(12, 100)]
    public int sectionFontSize = 22;
    [Range(12, 100)]
    public int subSectionFontSize = 22;
    [Range(12, 100)]
    public int textFontSize = 22;

    /// <summary>
    /// Font Styles
    /// </summary>
    public FontStyle textStyle;

    [Header("Font Styles")]
    public FontStyle sectionStyle = FontStyle.BoldAndItalic;
    public FontStyle subSectionStyle = FontStyle.Bold;

    /// <summary>
    /// Delay timers
    /// </summary>
    [Range(0, 40)]
    [Header("Delay Timers")]
    public float delayBetweenSection;
    [Range(0, 40)]
    public float delayBetweenSubSection;
    [Range(0, 40)]
    public float delayBetweenFirstSectionText;
    [Range(0, 40)]
    public float delayBetweenText;

    [Range(0, 40)]
    public float delayBetweenLogos;
    [Range(0, 40)]
    public float delayBetweenCopyright;

    [Header("Input MireRel copyrights")]
    public Sprite mirerelLogo;
    public string mirerelCopyright;

    /// <summary>
    /// Logos Sprites
    /// </summary>
    [Header("Input Logo Sprites here")]
    [Tooltip("Final logo will be shown at the last after all logos have been shown")]
    public Sprite finalLogo;
    public List<Sprite> logos = new List<Sprite>();

    /// <summary>
    /// Reference Start Position
    /// </summary>
    [Header("Reference Position for credit start position")]
    public RectTransform referenceStart;

    /// <summary>
    /// Delay timer to load out of Credits Scene
    /// </summary>
    [Header("Delay to load out of Credits")]
    public float loadingDelay = 1.0f;

    /// <summary>
    /// Credit Type to load
    /// </summary>
    public CreditTypes creditType = CreditTypes.SECTION;

    /// <summary>
    /// Cleared once the final logo is created, which ends the spawning coroutine.
    /// </summary>
    bool _spawningCredits = true;

    /// <summary>
    /// Guards against starting the return to the splash screen more than once.
    /// </summary>
    private bool _loadingOut;

    int _textCounter = 0;
    int _sectionCounter = 0;
    int _logoCounter = 0;
    int _subSectionCounter = 0;

    // Use this for initialization
    void Awake () {
        _creditsText = Resources.Load<GameObject>("Credits/CreditsText");
        _creditsLogo = Resources.Load<GameObject>("Credits/CreditsLogo");
        _canvas = GameObject.Find("Canvas");
    }

    private void Start()
    {
        // The first section header is created at once without waiting, so ScrollCredits starts
        // from the subsection state.
        CreateHeader();
        StartCoroutine(ScrollCredits());
    }

    // Update is called once per frame
    void Update ()
    {
        // Only check for Scene transition when we are not already loading out
        if (!_loadingOut)
        {
            // If Player has pressed any buttons, load the next scene.
            if (Input.anyKeyDown ||
                Input.GetAxis("Horizontal") != 0 ||
                Input.GetAxis("Vertical") != 0 ||
                Input.GetMouseButtonDown(0) ||
                Input.GetMouseButtonDown(1) ||
                Input.GetMouseButtonDown(2))
            {
                // Any input skips the remaining credits; the loading flag prevents repeat
                // triggers.
                StartCoroutine(DelaySplashScreen(loadingDelay));
            }
            
            // If the final logo exists, check for it's position
            if (_endLogo)
            {
                // Once the final logo has exited the screen, transition out
                if(_endLogo.GetComponent<RectTransform>().anchoredPosition.y > 0f)
                {
                    _endLogo.GetComponent<CreditsBehaviour>().StopMovement();
                    StartCoroutine(DelaySplashScreen(loadingDelay));
                    // Cleared so this check does not fire again.
                    _endLogo = null;

                }
            }
            
        }
    }
    
    /// <summary>
    /// Coroutine to delay the loading process 
    /// </summary>
    /// <param name="delay"></param>
    /// <returns></returns>
    IEnumerator DelaySplashScreen(float delay)
    {
        _loadingOut = true;
        yield return new WaitForSeconds(delay);
        StartCoroutine(ReturnToSplashScreen());
    }

    IEnumerator ReturnToSplashScreen()
    {
        GetComponent<FadingManager>().BeginFade(1, 0.2f);
        // Waits five seconds for the fade before switching scenes.
        yield return new WaitForSeconds(5.0f);
        Application.LoadLevel("SplashScreen");
    }

    /// <summary>
    /// This coroutine populates the Text rect transforms with credit texts at a certain delay
    /// </summary>
    /// <returns></returns>
    IEnumerator ScrollCredits()
    {
        
        // Loops until CreateLogo shows the final logo; the NONE state matches no case, so a loop
        // in it would never yield.
        while (_spawningCredits)
        {

            switch (creditType)
            {
                case CreditTypes.SECTION:
                    yield return new WaitForSeconds(delayBetweenSection);
                    CreateHeader();
                    break;
                case CreditTypes.SUBSECTION:
                    yield return new WaitForSeconds(delayBetweenSubSection);
                    CreateSubSection();
                    break;
                case CreditTypes.FIRSTSECTIONTEXT:
                    yield return new WaitForSeconds(delayBetweenFirstSectionText);
                    CreateText();
                    break;
                case CreditTypes.TEXT:
                    yield return new WaitForSeconds(delayBetweenText);
                    CreateText();
                    break;
                case CreditTypes.MIRERELLOGO:
                    yield return new WaitForSeconds(delayBetweenLogos);
                    CreateLogo();
                    break;
                case CreditTypes.MIRERELCOPYRIGHT:
                    yield return new WaitForSeconds(delayBetweenCopyright);
                    CreateText();
                    break;
                case CreditTypes.LOGO:
                    yield return new WaitForSeconds(delayBetweenLogos);
                    CreateLogo();
                    break;
            }

        }
    }

    void CreateHeader()
    {
        // Every credit item spawns at the reference start position and scrolls independently.
        GameObject newText = Instantiate(_creditsText, referenceStart.anchoredPosition, Quaternion.identity);
        newText.transform.SetParent(_canvas.transform, false);
        newText.GetComponent<CreditsBehaviour>().SetDestroyPosition(creditFadeOutPosition);

        Text newTextComponent = newText.GetComponent<Text>();
        // Assumes credits has at least one section; an empty list throws here.
        string displayText = credits[_sectionCounter].sectionHeader;


        ChangeTextSettings(newTextComponent, displayText, sectionFontSize, sectionColor, sectionStyle);

        // After a header the sequence moves to its subsections.
        creditType = CreditTypes.SUBSECTION;
    }

    void CreateSubSection()
    {
        // If there's no text inside the subsection, check for the sectionCounter
        if (credits[_sectionCounter].subHeaders.Count == 0)
        {
            // A section with no subsections is skipped; the subsection counter is already 0, so it
            // advances to the next section.
            CheckSectionCounter();
        }
        else
        {
            GameObject newText = Instantiate(_creditsText, referenceStart.anchoredPosition, Quaternion.identity);
            newText.transform.SetParent(_canvas.transform, false);
            newText.GetComponent<CreditsBehaviour>().SetDestroyPosition(creditFadeOutPosition);

            Text newTextComponent = newText.GetComponent<Text>();
            string displayText = credits[_sectionCounter].subHeaders[_subSectionCounter].subSectionHeader;

            ChangeTextSettings(newTextComponent, displayText, subSectionFontSize, subSectionColor, subSectionStyle);


            // The first text line after a subheader uses its own delay.
            creditType = CreditTypes.FIRSTSECTIONTEXT;
        }

    }

    void CreateText()
    {
        // This is for mirerel copyright
        if(creditType == CreditTypes.MIRERELCOPYRIGHT)
        {
            GameObject newText = Instantiate(_creditsText, referenceStart.anchoredPosition, Quaternion.identity);
            newText.transform.SetParent(_canvas.transform, false);
            newText.GetComponent<CreditsBehaviour>().SetDestroyPosition(creditFadeOutPosition);

            Text newTextComponent = newText.GetComponent<Text>();
            string displayText = mirerelCopyright;



            ChangeTextSettings(newTextComponent, displayText, textFontSize, textColor, textStyle);

            creditType = CreditTypes.LOGO;
        }
        // If there's no text inside the subsection, check for the sectionCounter
        else if (credits[_sectionCounter].subHeaders[_subSectionCounter].sectionCreditText.Count == 0)
        {
            // An empty subsection produces no text and advances straight to the next subsection.
            ChangeCreditType();
        }
        else
        {
            // Determine the type of credit to show
            if (creditType == CreditTypes.FIRSTSECTIONTEXT)
            {
                // After the first text, the following texts use the normal delay
                creditType = CreditTypes.TEXT;
            }
            
            // Always true when reached, since ChangeCreditType resets the counter once it hits the
            // count.
            if (_textCounter < credits[_sectionCounter].subHeaders[_subSectionCounter].sectionCreditText.Count)
            {
                GameObject newText = Instantiate(_creditsText, referenceStart.anchoredPosition, Quaternion.identity);
                newText.transform.SetParent(_canvas.transform, false);
                newText.GetComponent<CreditsBehaviour>().SetDestroyPosition(creditFadeOutPosition);

                Text newTextComponent = newText.GetComponent<Text>();
                string displayText = credits[_sectionCounter].subHeaders[_subSectionCounter].sectionCreditText[_textCounter];

                ChangeTextSettings(newTextComponent, displayText, textFontSize, textColor, textStyle);

                _textCounter++;

                // Advances to the next subsection only after the last line of this one.
                ChangeCreditType();
            }
        }

    }

    /// <summary>
    /// Use this to create logos
    /// </summary>
    void CreateLogo()
    {
        // This is for the MireRel logo
        if(creditType == CreditTypes.MIRERELLOGO)
        {
            CreateLogoPrefab(mirerelLogo, creditScrollSpeed);
            creditType = CreditTypes.MIRERELCOPYRIGHT;
        }
        // Spawn all normal logos
        else if (_logoCounter < logos.Count)
        {
            CreateLogoPrefab(logos[_logoCounter], creditScrollSpeed);
            _logoCounter++;
        }
        // The last logo
        else if (_logoCounter == logos.Count)
        {
            // The final logo scrolls at a fixed 75 instead of creditScrollSpeed; its position ends
            // the credits.
            _endLogo = CreateLogoPrefab(finalLogo,75.0f);
            _spawningCredits = false;
            creditType = CreditTypes.NONE;
        }
    }

    /// <summary>
    /// This changes the text of the Text component and fonts styles
    /// </summary>
    /// <param name="textComponent"></param>
    /// <param name="displayText"></param>
    /// <param name="size"></param>
    /// <param name="color"></param>
    /// <param name="style"></param>
    void ChangeTextSettings(Text textComponent, string displayText, int size, Color color, FontStyle style = FontStyle.Normal)
    {
        textComponent.text = displayText;
        textComponent.fontSize = size;
        textComponent.color = color;
        textComponent.fontStyle = style;

        // Every text item scrolls at the shared credit speed.
        textComponent.gameObject.GetComponent<CreditsBehaviour>().ScrollSpeed = creditScrollSpeed;
    }

    /// <summary>
    /// Create the Logo Prefab, use this function instead of hardcoding the prefab over and over 
    /// </summary>
    /// <param name="logo"></param>
    /// <param name="scrollSpeed"></param>
    /// <returns></returns>
    GameObject CreateLogoPrefab(Sprite logo, float scrollSpeed)
    {
        GameObject newLogo = Instantiate(_creditsLogo, referenceStart.anchoredPosition, Quaternion.identity);
        newLogo.transform.SetParent(_canvas.transform, false);
        newLogo.GetComponent<CreditsBehaviour>().SetDestroyPosition(creditFadeOutPosition);

        newLogo.GetComponent<CreditsBehaviour>().ScrollSpeed = scrollSpeed;
        newLogo.GetComponent<Image>().sprite = logo;

        return newLogo;
    }

    /// <summary>
    /// Change credit type helper function
    /// </summary>
    void ChangeCreditType()
    {
        // Once all the sections from sectionCreditText is done, move on to the next subsection
        if (_textCounter == credits[_sectionCounter].subHeaders[_subSectionCounter].sectionCreditText.Count)
        {
            _textCounter = 0;
            // Moves on to the next subsection of the same section.
            _subSectionCounter++;
            creditType = CreditTypes.SUBSECTION;

            CheckSectionCounter();
        }
    }

    /// <summary>
    /// Increment element of Sections to print
    /// </summary>
    void CheckSectionCounter()
    {
        // Once all the sections have been created, move on to the next section
        if (_subSectionCounter == credits[_sectionCounter].subHeaders.Count)
        {
            // Once a section's subsections are used up, resets the subsection index and moves to
            // the next section.
            _subSectionCounter = 0;
            _sectionCounter++;
            creditType = CreditTypes.SECTION;

            if (_sectionCounter == credits.Count)
            {
                // After the last section the logo sequence begins instead of another header.
                creditType = CreditTypes.MIRERELLOGO;
            }
        }
    }
}

[System.Serializable]
public class CreditSection
{
    public string sectionHeader;
    public List<SubCreditSection> subHeaders = new List<SubCreditSection>();
}

[System.Serializable]
public class SubCreditSection
{
    public string subSectionHeader;
    public List<string> sectionCreditText = new List<string>();
}
