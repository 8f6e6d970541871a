/*
 * Holds the values and actions for the in-game screen as EZData bindable properties. Each value
 * lives in a readonly Property<T> field, which an XxxProperty getter exposes and a plain property
 * reads and writes through GetValue and SetValue. The screen keeps no game logic of its own: Pause
 * hands the click to the shared model, and the Tap methods only raise flags. The one computed step
 * is ProcessComboDisplay, which turns the Combo number into one-digit image names and chooses
 * which of three digit layouts is shown. Callers must set Combo first and then call
 * ProcessComboDisplay, because changing Combo alone never refreshes the digit fields.
 */
using EZData;
using UnityEngine;
using UnityEngine.UI;

public class IngameScreen : Context
{
    /// <summary>
    /// The screen starts hidden. MinLength starts at 0, while MaxLength and Length keep whatever
    /// value the Property gives them until other code sets them.
    /// </summary>
    public IngameScreen(Root root)
    {
        _root = root;

        Visible = false;

        MinLength = 0;
    }

    /// <summary>
    /// The shared Root. Inside this class it is used only to reach Model when Pause is pressed.
    /// </summary>
    private readonly Root _root;

    public const float TimeShowEffect = 0.3f;

    #region Visible

    private readonly Property<bool> _privateVisibleProperty = new Property<bool>();
    public Property<bool> VisibleProperty
    {
        get
        {
            return _privateVisibleProperty;
        }
    }
    public bool Visible
    {
        get
        {
            return VisibleProperty.GetValue();
        }
        set
        {
            VisibleProperty.SetValue(value);
        }
    }

    #endregion

    #region XValue

    private readonly Property<float> _privateXValueProperty = new Property<float>();
    public Property<float> XValueProperty
    {
        get
        {
            return _privateXValueProperty;
        }
    }
    public float XValue
    {
        get
        {
            return XValueProperty.GetValue();
        }
        set
        {
            XValueProperty.SetValue(value);
        }
    }

    #endregion

    #region Score
    private readonly Property<float> _privateScoreProperty = new Property<float>();
    public Property<float> ScoreProperty
    {
        get
        {
            return _privateScoreProperty;
        }
    }
    public float Score
    {
        get
        {
            return ScoreProperty.GetValue();
        }
        set
        {
            ScoreProperty.SetValue(value);
        }
    }

    #endregion

    #region Combo
    /// <summary>
    /// This is the raw combo count. Assigning it does not update One, Two, Three or the
    /// ComboNVisible flags, so ProcessComboDisplay must run afterwards for the digit display to
    /// match.
    /// </summary>
    private readonly Property<int> _privateComboProperty = new Property<int>();
    public Property<int> ComboProperty
    {
        get
        {
            return _privateComboProperty;
        }
    }
    public int Combo
    {
        get
        {
            return ComboProperty.GetValue();
        }
        set
        {
            ComboProperty.SetValue(value);
        }
    }

    #endregion

    #region ComboVisible

    private readonly Property<bool> _privateComboVisibleProperty = new Property<bool>();
    public Property<bool> ComboVisibleProperty
    {
        get
        {
            return _privateComboVisibleProperty;
        }
    }
    public bool ComboVisible
    {
        get
        {
            return ComboVisibleProperty.GetValue();
        }
        set
        {
            ComboVisibleProperty.SetValue(value);
        }
    }

    #endregion

    #region Combo1Visible

    /// <summary>
    /// Combo1Visible, Combo2Visible and Combo3Visible form a set. After ProcessComboDisplay exactly
    /// one of them is true, chosen by how many digits Combo has.
    /// </summary>
    private readonly Property<bool> _privateCombo1VisibleProperty = new Property<bool>();
    public Property<bool> Combo1VisibleProperty
    {
        get
        {
            return _privateCombo1VisibleProperty;
        }
    }
    public bool Combo1Visible
    {
        get
        {
            return Combo1VisibleProperty.GetValue();
        }
        set
        {
            Combo1VisibleProperty.SetValue(value);
        }
    }

    #endregion

    #region Combo2Visible

    private readonly Property<bool> _privateCombo2VisibleProperty = new Property<bool>();
    public Property<bool> Combo2VisibleProperty
    {
        get
        {
            return _privateCombo2VisibleProperty;
        }
    }
    public bool Combo2Visible
    {
        get
        {
            return Combo2VisibleProperty.GetValue();
        }
        set
        {
            Combo2VisibleProperty.SetValue(value);
        }
    }

    #endregion

    #region Combo3Visible

    private readonly Property<bool> _privateCombo3VisibleProperty = new Property<bool>();
    public Property<bool> Combo3VisibleProperty
    {
        get
        {
            return _privateCombo3VisibleProperty;
        }
    }
    public bool Combo3Visible
    {
        get
        {
            return Combo3VisibleProperty.GetValue();
        }
        set
        {
            Combo3VisibleProperty.SetValue(value);
        }
    }

    #endregion

    #region One

    /// <summary>
    /// One holds "combo" followed by the leading digit of Combo. Two and Three hold the second and
    /// third digits the same way, and they are written only when Combo has that many digits.
    /// </summary>
    private readonly Property<string> _privateOneProperty = new Property<string>();
    public Property<string> OneProperty
    {
        get
        {
            return _privateOneProperty;
        }
    }
    public string One
    {
        get
        {
            return OneProperty.GetValue();
        }
        set
        {
            OneProperty.SetValue(value);
        }
    }

    #endregion

    #region Two

    private readonly Property<string> _privateTwoProperty = new Property<string>();
    public Property<string> TwoProperty
    {
        get
        {
            return _privateTwoProperty;
        }
    }
    public string Two
    {
        get
        {
            return TwoProperty.GetValue();
        }
        set
        {
            TwoProperty.SetValue(value);
        }
    }

    #endregion

    #region Three

    private readonly Property<string> _privateThreeProperty = new Property<string>();
    public Property<string> ThreeProperty
    {
        get
        {
            return _privateThreeProperty;
        }
    }
    public string Three
    {
        get
        {
            return ThreeProperty.GetValue();
        }
        set
        {
            ThreeProperty.SetValue(value);
        }
    }

    #endregion

    #region EffectText

    private readonly Property<string> _privateEffectTextProperty = new Property<string>();
    public Property<string> EffectTextProperty
    {
        get
        {
            return _privateEffectTextProperty;
        }
    }
    public string EffectText
    {
        get
        {
            return EffectTextProperty.GetValue();
        }
        set
        {
            EffectTextProperty.SetValue(value);
        }
    }

    #endregion

    #region EffectVisible

    private readonly Property<bool> _privateEffectVisibleProperty = new Property<bool>();
    public Property<bool> EffectVisibleProperty
    {
        get
        {
            return _privateEffectVisibleProperty;
        }
    }
    public bool EffectVisible
    {
        get
        {
            return EffectVisibleProperty.GetValue();
        }
        set
        {
            EffectVisibleProperty.SetValue(value);
        }
    }

    #endregion

    #region Tap2Visible

    /// <summary>
    /// Tap2Visible, Tap3Visible and Tap4Visible are only ever set to true, by the matching Tap
    /// method. Nothing in this class sets them back to false.
    /// </summary>
    private readonly Property<bool> _privateTap2VisibleProperty = new Property<bool>();
    public Property<bool> Tap2VisibleProperty
    {
        get
        {
            return _privateTap2VisibleProperty;
        }
    }
    public bool Tap2Visible
    {
        get
        {
            return Tap2VisibleProperty.GetValue();
        }
        set
        {
            Tap2VisibleProperty.SetValue(value);
        }
    }

    #endregion

    #region Tap3Visible

    private readonly Property<bool> _privateTap3VisibleProperty = new Property<bool>();
    public Property<bool> Tap3VisibleProperty
    {
        get
        {
            return _privateTap3VisibleProperty;
        }
    }
    public bool Tap3Visible
    {
        get
        {
            return Tap3VisibleProperty.GetValue();
        }
        set
        {
            Tap3VisibleProperty.SetValue(value);
        }
    }

    #endregion

    #region Tap4Visible

    private readonly Property<bool> _privateTap4VisibleProperty = new Property<bool>();
    public Property<bool> Tap4VisibleProperty
    {
        get
        {
            return _privateTap4VisibleProperty;
        }
    }
    public bool Tap4Visible
    {
        get
        {
            return Tap4VisibleProperty.GetValue();
        }
        set
        {
            Tap4VisibleProperty.SetValue(value);
        }
    }

    #endregion

    #region Percent

    private readonly Property<int> _privatePercentProperty = new Property<int>();
    public Property<int> PercentProperty
    {
        get
        {
            return _privatePercentProperty;
        }
    }
    public int Percent
    {
        get
        {
            return PercentProperty.GetValue();
        }
        set
        {
            PercentProperty.SetValue(value);
        }
    }

    #endregion

    #region MinLength

    /// <summary>
    /// MinLength is the only length value this class initializes (to 0, in the constructor).
    /// MaxLength and Length are set from elsewhere.
    /// </summary>
    private readonly Property<float> _privateMinLengthProperty = new Property<float>();
    public Property<float> MinLengthProperty
    {
        get
        {
            return _privateMinLengthProperty;
        }
    }
    public float MinLength
    {
        get
        {
            return MinLengthProperty.GetValue();
        }
        set
        {
            MinLengthProperty.SetValue(value);
        }
    }

    #endregion

    #region MaxLength

    private readonly Property<float> _privateMaxLengthProperty = new Property<float>();
    public Property<float> MaxLengthProperty
    {
        get
        {
            return _privateMaxLengthProperty;
        }
    }
    public float MaxLength
    {
        get
        {
            return MaxLengthProperty.GetValue();
        }
        set
        {
            MaxLengthProperty.SetValue(value);
        }
    }

    #endregion

    #region Length

    private readonly Property<float> _privateLengthProperty = new Property<float>();
    public Property<float> LengthProperty
    {
        get
        {
            return _privateLengthProperty;
        }
    }
    public float Length
    {
        get
        {
            return LengthProperty.GetValue();
        }
        set
        {
            LengthProperty.SetValue(value);
        }
    }

    #endregion

    #region Pause

    /// <summary>
    /// This forwards the click to the model. It does not change this screen's own Visible flag, so
    /// showing or hiding screens is left to the model.
    /// </summary>
    public void Pause()
    {
        _root.Model.IngameOnClickPause();
    }
    #endregion

    public void Tap2()
    {
        Tap2Visible = true;
    }

    public void Tap3()
    {
        Tap3Visible = true;
    }

    public void Tap4()
    {
        Tap4Visible = true;
    }

    /// <summary>
    /// Splits Combo into its decimal digits and publishes one "combo"+digit name per digit, then
    /// shows the layout that matches the digit count.
    /// </summary>
    public void ProcessComboDisplay()
    {
        // All three flags are cleared first so that exactly one is true at the end. Without this,
        // a layout from an earlier, longer combo would stay visible.
        Combo1Visible = false;
        Combo2Visible = false;
        Combo3Visible = false;
        // The digits are read by position from the decimal text of Combo, so the first character
        // is the most significant digit.
        string comboString = Combo.ToString();
        // Values from 100 up take the three-digit layout. For example, Combo 125 gives "125", and
        // One, Two and Three become "combo1", "combo2" and "combo5".
        if (Combo > 99)
        {
            Combo3Visible = true;
            One = "combo" + comboString.Substring(0, 1);
            Two = "combo" + comboString.Substring(1, 1);
            Three = "combo" + comboString.Substring(2, 1);
        }
        else if (Combo > 9)
        {
            // Values from 10 to 99 take two digits. For example, 47 sets One to "combo4" and Two
            // to "combo7". Three keeps its old text, but it is hidden because Combo3Visible is
            // false.
            Combo2Visible = true;
            One = "combo" + comboString.Substring(0, 1);
            Two = "combo" + comboString.Substring(1, 1);
        }
        else
        {
            // Single-digit values use only One. For example, Combo 0 gives "combo0" with
            // Combo1Visible set to true.
            Combo1Visible = true;
            One = "combo" + comboString.Substring(0, 1);
        }
    }
}
