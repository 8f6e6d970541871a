/*
 * Holds the end screen's values as EZData properties that the panels bind to, and forwards its two
 * buttons to the model through the Root it was built with. Every field follows one pattern: a
 * private Property<T> made once, a ...Property getter that hands that same object to bindings, and
 * a plain accessor that reads and writes through it. Nothing in the class computes or checks a
 * value, so whatever fills the screen must set each field itself, including the matching
 * visibility flags.
 */
using EZData;

/// <summary>
/// Bindable state for the end screen: the song's name, the score's digits in the even or odd
/// layout, and the counts of the song just played. Both buttons defer to the root model.
/// </summary>
public class EndgameScreen : Context
{
    /// <summary>
    /// The Root that owns this screen; Select and Replay reach the game model only through it and
    /// dereference it on every click.
    /// </summary>
    private readonly Root _root;
    public EndgameScreen(Root root)
    {
        _root = root;
        // The screen starts hidden. Host.Show reads each screen's Visible property by reflection
        // and casts it to bool, so every screen kept in Root needs one.
        Visible = false;
    }

    /// <summary>
    /// Readonly, so the object a binding holds is never swapped out; only its value changes,
    /// through SetValue.
    /// </summary>
    private readonly Property<bool> _privateVisibleProperty = new Property<bool>();
    public Property<bool> VisibleProperty { get { return _privateVisibleProperty; } }
    /// <summary>
    /// Host's set command and its printout use this plain accessor. They look for primitive or
    /// string properties and skip the Property&lt;T&gt; getters.
    /// </summary>
    public bool Visible
    {
        get { return VisibleProperty.GetValue(); }
        set { VisibleProperty.SetValue(value); }
    }

    private readonly Property<string> _privateSongNameProperty = new Property<string>();
    public Property<string> SongNameProperty { get { return _privateSongNameProperty; } }
    public string SongName
    {
        get { return SongNameProperty.GetValue(); }
        set { SongNameProperty.SetValue(value); }
    }

    /// <summary>
    /// EvenVisible and OddVisible are separate flags. Nothing here keeps exactly one of them set,
    /// so the code that fills the score must switch both.
    /// </summary>
    private readonly Property<bool> _privateEvenVisibleProperty = new Property<bool>();
    public Property<bool> EvenVisibleProperty { get { return _privateEvenVisibleProperty; } }
    public bool EvenVisible
    {
        get { return EvenVisibleProperty.GetValue(); }
        set { EvenVisibleProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateOddVisibleProperty = new Property<bool>();
    public Property<bool> OddVisibleProperty { get { return _privateOddVisibleProperty; } }
    public bool OddVisible
    {
        get { return OddVisibleProperty.GetValue(); }
        set { OddVisibleProperty.SetValue(value); }
    }

    /// <summary>
    /// Score1 to Score6 are strings, one per digit place. Each has a ScoreNVisible flag below, and
    /// the two are set independently.
    /// </summary>
    private readonly Property<string> _privateScore1Property = new Property<string>();
    public Property<string> Score1Property { get { return _privateScore1Property; } }
    public string Score1
    {
        get { return Score1Property.GetValue(); }
        set { Score1Property.SetValue(value); }
    }

    private readonly Property<string> _privateScore2Property = new Property<string>();
    public Property<string> Score2Property { get { return _privateScore2Property; } }
    public string Score2
    {
        get { return Score2Property.GetValue(); }
        set { Score2Property.SetValue(value); }
    }

    private readonly Property<string> _privateScore3Property = new Property<string>();
    public Property<string> Score3Property { get { return _privateScore3Property; } }
    public string Score3
    {
        get { return Score3Property.GetValue(); }
        set { Score3Property.SetValue(value); }
    }

    private readonly Property<string> _privateScore4Property = new Property<string>();
    public Property<string> Score4Property { get { return _privateScore4Property; } }
    public string Score4
    {
        get { return Score4Property.GetValue(); }
        set { Score4Property.SetValue(value); }
    }

    private readonly Property<string> _privateScore5Property = new Property<string>();
    public Property<string> Score5Property { get { return _privateScore5Property; } }
    public string Score5
    {
        get { return Score5Property.GetValue(); }
        set { Score5Property.SetValue(value); }
    }

    private readonly Property<string> _privateScore6Property = new Property<string>();
    public Property<string> Score6Property { get { return _privateScore6Property; } }
    public string Score6
    {
        get { return Score6Property.GetValue(); }
        set { Score6Property.SetValue(value); }
    }

    /// <summary>
    /// Setting Score1 leaves Score1Visible as it was, and setting the flag leaves the digit
    /// unchanged.
    /// </summary>
    private readonly Property<bool> _privateScore1VisibleProperty = new Property<bool>();
    public Property<bool> Score1VisibleProperty { get { return _privateScore1VisibleProperty; } }
    public bool Score1Visible
    {
        get { return Score1VisibleProperty.GetValue(); }
        set { Score1VisibleProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateScore2VisibleProperty = new Property<bool>();
    public Property<bool> Score2VisibleProperty { get { return _privateScore2VisibleProperty; } }
    public bool Score2Visible
    {
        get { return Score2VisibleProperty.GetValue(); }
        set { Score2VisibleProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateScore3VisibleProperty = new Property<bool>();
    public Property<bool> Score3VisibleProperty { get { return _privateScore3VisibleProperty; } }
    public bool Score3Visible
    {
        get { return Score3VisibleProperty.GetValue(); }
        set { Score3VisibleProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateScore4VisibleProperty = new Property<bool>();
    public Property<bool> Score4VisibleProperty { get { return _privateScore4VisibleProperty; } }
    public bool Score4Visible
    {
        get { return Score4VisibleProperty.GetValue(); }
        set { Score4VisibleProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateScore5VisibleProperty = new Property<bool>();
    public Property<bool> Score5VisibleProperty { get { return _privateScore5VisibleProperty; } }
    public bool Score5Visible
    {
        get { return Score5VisibleProperty.GetValue(); }
        set { Score5VisibleProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateScore6VisibleProperty = new Property<bool>();
    public Property<bool> Score6VisibleProperty { get { return _privateScore6VisibleProperty; } }
    public bool Score6Visible
    {
        get { return Score6VisibleProperty.GetValue(); }
        set { Score6VisibleProperty.SetValue(value); }
    }

    /// <summary>
    /// NoteHit, MaxNote and Percent are floats, and the rating counts below are ints. Host's
    /// printout converts them with the invariant culture, so a float prints with a dot.
    /// </summary>
    private readonly Property<float> _privateNoteHitProperty = new Property<float>();
    public Property<float> NoteHitProperty { get { return _privateNoteHitProperty; } }
    public float NoteHit
    {
        get { return NoteHitProperty.GetValue(); }
        set { NoteHitProperty.SetValue(value); }
    }

    private readonly Property<float> _privateMaxNoteProperty = new Property<float>();
    public Property<float> MaxNoteProperty { get { return _privateMaxNoteProperty; } }
    public float MaxNote
    {
        get { return MaxNoteProperty.GetValue(); }
        set { MaxNoteProperty.SetValue(value); }
    }

    /// <summary>
    /// Percent is stored as given. Nothing here derives it from NoteHit and MaxNote or limits its
    /// range.
    /// </summary>
    private readonly Property<float> _privatePercentProperty = new Property<float>();
    public Property<float> PercentProperty { get { return _privatePercentProperty; } }
    public float Percent
    {
        get { return PercentProperty.GetValue(); }
        set { PercentProperty.SetValue(value); }
    }

    /// <summary>
    /// GuitarGameplay keeps streak and combo apart: a bad hit ends the streak but not the combo, so
    /// its maximum combo can exceed its maximum streak. This class stores whatever values it is
    /// given.
    /// </summary>
    private readonly Property<int> _privateStreakProperty = new Property<int>();
    public Property<int> StreakProperty { get { return _privateStreakProperty; } }
    public int Streak
    {
        get { return StreakProperty.GetValue(); }
        set { StreakProperty.SetValue(value); }
    }

    private readonly Property<int> _privateMaxComboProperty = new Property<int>();
    public Property<int> MaxComboProperty { get { return _privateMaxComboProperty; } }
    public int MaxCombo
    {
        get { return MaxComboProperty.GetValue(); }
        set { MaxComboProperty.SetValue(value); }
    }

    /// <summary>
    /// Miss to Perfect are one count per rating. The guitar's Press names its ratings bad, good,
    /// great and perfect, and a note that passes the hit line unpressed counts as a miss.
    /// </summary>
    private readonly Property<int> _privateMissProperty = new Property<int>();
    public Property<int> MissProperty { get { return _privateMissProperty; } }
    public int Miss
    {
        get { return MissProperty.GetValue(); }
        set { MissProperty.SetValue(value); }
    }

    private readonly Property<int> _privateBadProperty = new Property<int>();
    public Property<int> BadProperty { get { return _privateBadProperty; } }
    public int Bad
    {
        get { return BadProperty.GetValue(); }
        set { BadProperty.SetValue(value); }
    }

    private readonly Property<int> _privateGoodProperty = new Property<int>();
    public Property<int> GoodProperty { get { return _privateGoodProperty; } }
    public int Good
    {
        get { return GoodProperty.GetValue(); }
        set { GoodProperty.SetValue(value); }
    }

    private readonly Property<int> _privateGreatProperty = new Property<int>();
    public Property<int> GreatProperty { get { return _privateGreatProperty; } }
    public int Great
    {
        get { return GreatProperty.GetValue(); }
        set { GreatProperty.SetValue(value); }
    }

    private readonly Property<int> _privatePerfectProperty = new Property<int>();
    public Property<int> PerfectProperty { get { return _privatePerfectProperty; } }
    public int Perfect
    {
        get { return PerfectProperty.GetValue(); }
        set { PerfectProperty.SetValue(value); }
    }

    /// <summary>
    /// Select and Replay take no parameters, so Host's default command can call them by path, as
    /// Endgame.Select or Endgame.Replay, through Walk and reflection.
    /// </summary>
    public void Select()
    {
        _root.Model.EndgameOnClickSelect();
    }

    /// <summary>
    /// Replay leaves this screen's values untouched; any reset or hiding is up to the model's
    /// handler.
    /// </summary>
    public void Replay()
    {
        _root.Model.EndgameOnClickReplay();
    }
}
