/*
 * Builds a random layered character from a pool of sprites, rebuilds it every ten seconds, and
 * saves a screenshot when Space is pressed. Start indexes the sprites by name and starts
 * CycleCosmetics, which loops GenerateCosmetic, a ten-second wait and ClearGoose. GenerateCosmetic
 * resets each layer, then calls GenerateSpecificCosmetic for a fixed sequence of layers. Each call
 * filters the sprites by name and by chance rolls, picks one at random, and passes it to
 * GenerateMatchingCosmetic, which may replace it with a sprite that shares its layer field. The
 * has* flags carry earlier picks into later filters within one build, and only ClearGoose resets
 * them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Rendering.Universal;

public class NFTGenerator : MonoBehaviour
{
    /// <summary>
    /// When set, GenerateCosmetic rerolls gender to 1 or 2 on each build, and every
    /// GenerateSpecificCosmetic call first forces all has* flags on, so every chance gate applies.
    /// </summary>
    [SerializeField] private bool genderlock;
    /// <summary>
    /// 0 searches unsuffixed names, 1 appends _M and 2 appends _F to the search path;
    /// GenerateMatchingCosmetic reads this field directly, while GenerateSpecificCosmetic reads its
    /// own parameter of the same name instead.
    /// </summary>
    [SerializeField] private int gender;

    /// <summary>
    /// Background renderer; each build assigns sprites[27] to it, so the sprite array needs at
    /// least 28 entries, and ClearGoose empties it again.
    /// </summary>
    [SerializeField] private SpriteRenderer bg;

    /// <summary>
    /// Every candidate sprite. Names are split on underscores and read by section index, so any
    /// name that gets picked needs enough fields for the indices read on it, up to Gender at index
    /// 4 in the matching pass.
    /// </summary>
    [SerializeField] private Sprite[] sprites;
    /// <summary>
    /// Indexed by component values, which run from 2 to 25, so at least 26 renderers are required;
    /// the loops in ClearGoose and GenerateCosmetic also touch any entries at 0 and 1. Several
    /// filters test the renderer's GameObject name, such as BackR, BackL, Beak1, Beak2 or
    /// BeakDesign.
    /// </summary>
    [SerializeField] private SpriteRenderer[] layers;
    /// <summary>
    /// Palette chosen by a sprite's Color field: "1" to "4" select entries 0 to 3 in
    /// GenerateCosmetic, and the matching pass parses the field and subtracts one, so "2" tints a
    /// light with colors[1].
    /// </summary>
    [SerializeField] private Color[] colors;
    /// <summary>
    /// Name-to-sprite lookup filled in Start; if two sprites share a name, the later one in the
    /// array wins.
    /// </summary>
    private Dictionary<string, Sprite> spriteDict = new Dictionary<string, Sprite>();
    /// <summary>
    /// Candidates collected by GenerateMatchingCosmetic before its Top-outfit pass; cleared at the
    /// start of each call.
    /// </summary>
    private List<string> tempSprites = new List<string>();
    /// <summary>
    /// Final pool that the random pick is drawn from; both generator methods clear and refill it,
    /// so it only ever holds the latest call's candidates.
    /// </summary>
    private List<string> tempSpritesUniques = new List<string>();

    /// <summary>
    /// Each chance is compared with Random.Range(1, 101), an integer from 1 to 100, and a sprite is
    /// dropped when the roll is above it: maskChance 5 keeps a gated sprite on 5 of 100 rolls, and
    /// 100 never drops it.
    /// </summary>
    [Header("Cosmetic Chances")]
    [Range(1f, 100f)] public int maskChance = 5;
    [Range(1f, 100f)] public int hairChance = 77;
    [Range(1f, 100f)] public int headPieceChance = 66;
    [Range(1f, 100f)] public int eyesModChance = 13;
    [Range(1f, 100f)] public int tshirtChance = 33;
    [Range(1f, 100f)] public int backAccessoryChance = 5;
    [Range(1f, 100f)] public int feetChance = 44;
    [Range(1f, 100f)] public int tailChance = 22;
    /// <summary>
    /// Threshold for the eye-shape and BlinkAnimation gates below.
    /// </summary>
    [Range(1f, 100f)] public int skinChance = 80;
    /// <summary>
    /// Threshold for the gate that applies to every candidate while hasBeakColor is set.
    /// </summary>
    [Range(1f, 100f)] public int beakChance = 75;
    [Range(1f, 100f)] public int beakColorChance = 77;
    [Range(1f, 100f)] public int eyewearChance = 35;
    [Range(1f, 100f)] public int handAccessoryChance = 47;

    /// <summary>
    /// Lerp factor for Glow layers in GenerateCosmetic; Color.Lerp clamps it to 0..1, so 0.5 gives
    /// the halfway color and any value from 1 to 4 gives the palette color with alpha 0.2.
    /// </summary>
    [Range(0.5f, 4f)] public float time;

    /// <summary>
    /// Flags set from earlier picks, or all at once under genderlock, that switch on chance gates
    /// for later GenerateSpecificCosmetic calls in the same build; ClearGoose clears them between
    /// builds.
    /// </summary>
    private bool hasHeadPiece;
    private bool hasMask;
    private bool hasHair;
    private bool hasHeadAccessory;
    private bool hasHat;
    /// <summary>
    /// Also written by GenerateMatchingCosmetic for renderers whose name contains Back; while set
    /// there, it limits candidates to names containing Top, Bottom and Tshirt together.
    /// </summary>
    private bool hasEyesMod;
    private bool hasEyes;
    private bool hasEyesTop;
    private bool hasTshirt;
    private bool hasBackAccessory;
    private bool hasFeet;
    private bool hasTail;
    private bool hasSkin;
    private bool hasBeak;
    private bool hasBeakColor;
    private bool hasEyewear;
    private bool hasHandAccessory;

    /// <summary>
    /// The name lookup must be filled before CycleCosmetics runs, because every pick is resolved
    /// through spriteDict.
    /// </summary>
    void Start()
    {
        foreach (Sprite _sprite in sprites)
        {
            spriteDict[_sprite.name] = _sprite;
        }

        // StartCoroutine runs the coroutine up to its first yield right away, so the first
        // character is built inside Start.
        StartCoroutine("CycleCosmetics");
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Run as a coroutine so the capture can wait for the end of the frame.
            StartCoroutine("SaveScreenJPG");
        }
    }

    /// <summary>
    /// Undoes a build before the next one: every layer loses its sprite, returns to its local
    /// origin, gets sorting order 10 and is unflipped, and the background and all has* flags are
    /// cleared. Colors and lights are left as they are; the next GenerateCosmetic resets those.
    /// </summary>
    void ClearGoose()
    {
        foreach (SpriteRenderer sr in layers)
        {
            sr.sprite = null;
            sr.transform.localPosition = Vector3.zero;
            sr.transform.GetComponent<SpriteRenderer>().sortingOrder = 10;
            sr.flipX = false;
        }
        bg.sprite = null;

        hasHeadPiece = false;
        hasMask = false;
        hasHair = false;
        hasHeadAccessory = false;
        hasHat = false;
        hasEyesMod = false;
        hasEyes = false;
        hasEyesTop = false;
        hasTshirt = false;
        hasBackAccessory = false;
        hasFeet = false;
        hasTail = false;
        hasSkin = false;
        hasBeak = false;
        hasBeakColor = false;
        hasEyewear = false;
        hasHandAccessory = false;
    }

    void GenerateCosmetic()
    {
        // Destroys every object nested two levels below this transform, which removes Eye_Effect
        // instances spawned under layer transforms in an earlier build when those layers are
        // direct children. Destroy takes effect at the end of the frame.
        foreach (Transform _child in transform)
        {
            if (_child.childCount > 0)
            {
                foreach (Transform _grandChild in _child)
                {
                    Destroy(_grandChild.gameObject);
                }
            }
        }

        for (int i = 0; i < layers.Length; i++)
        {
            // The default is the layer's own RGB at alpha 0, so a layer stays invisible unless its
            // sprite's category is Glow, Body or Base. Under CycleCosmetics, ClearGoose has
            // already removed every sprite, so this default applies to all layers on every build
            // after the first.
            Color _color = new Color(layers[i].color.r, layers[i].color.g, layers[i].color.b, 0f);
            // Lights are re-added below only for Hat or HeadPiece sprites; Destroy is deferred to
            // the end of the frame.
            Destroy(layers[i].GetComponent<Light2D>());

            if (layers[i].sprite != null)
            {
                // Maps the Color field to the palette, and to white for any other value; for "3"
                // the result is colors[2].
                Color _myColor = layers[i].sprite.name.Split("_")[(int)section.Color] switch
                {
                    "1" => colors[0],
                    "2" => colors[1],
                    "3" => colors[2],
                    "4" => colors[3],
                    _ => Color.white,
                };

                switch (layers[i].sprite.name.Split("_")[(int)section.category])
                {
                    case "Glow":
                        // With palette color (r, g, b) and time 0.5, the result is halfway between
                        // white and (r, g, b, 0.2), so its alpha is 0.6.
                        _color = Color.Lerp(Color.white, new Color(_myColor.r, _myColor.g, _myColor.b, 0.2f), time);
                        break;
                    case "Body":
                        _color = _myColor;
                        break;
                    case "Base":
                        _color = Color.white;
                        break;
                }

                // Hat and HeadPiece sprites get a small white Light2D: intensity 0.25, falloff 2,
                // full 360-degree angles and radius 0 to 1. Both generator methods repeat the same
                // setup after each pick.
                if (layers[i].sprite.name.Split("_")[(int)section.layer] == "Hat" || layers[i].sprite.name.Split("_")[(int)section.layer] == "HeadPiece")
                {
                    UnityEngine.Rendering.Universal.Light2D _light = layers[i].gameObject.AddComponent<Light2D>() as UnityEngine.Rendering.Universal.Light2D;
                    _light.color = Color.white;
                    _light.intensity = 0.25f;
                    _light.SetFalloffIntensity(2f);
                    _light.pointLightInnerAngle = 360f;
                    _light.pointLightOuterAngle = 360f;
                    _light.pointLightInnerRadius = 0f;
                    _light.pointLightOuterRadius = 1f;

                    // Only the sprite with itemID 4 and Color 3 also spawns the Eye_Effect prefab
                    // from Resources as a child, keeping its local transform.
                    if (layers[i].sprite.name.Split("_")[(int)section.itemID] == "4" && layers[i].sprite.name.Split("_")[(int)section.Color] == "3")
                    {
                        Instantiate(Resources.Load("Eye_Effect"), layers[i].transform, false);
                    }
                }
            }

            layers[i].color = _color;
        }

        // The background is taken from the sprite array by position, not by name.
        bg.sprite = sprites[27];
        
        // Eyes and Skin run first with gender 0, so they search unsuffixed names and, unlike the
        // other layers, get no EMPTY option.
        GenerateSpecificCosmetic(component.Eyes);
        GenerateSpecificCosmetic(component.Skin);

        // Random.Range with ints excludes the upper bound, so this yields 1 or 2.
        if (genderlock)
        { gender = UnityEngine.Random.Range(1, 3); }

        // Order matters, because flags set by the HairTop, Hair and HeadAccessory picks gate the
        // filters of every call after them. Only these six calls pass gender; the rest search
        // unsuffixed names, though their matching pass still reads the gender field.
        GenerateSpecificCosmetic(component.Mask, gender);
        GenerateSpecificCosmetic(component.HairTop, gender);
        GenerateSpecificCosmetic(component.Hair, gender);
        GenerateSpecificCosmetic(component.Hats, gender);
        GenerateSpecificCosmetic(component.HeadAccessory, gender);
        GenerateSpecificCosmetic(component.EyesTop, gender);
        GenerateSpecificCosmetic(component.Eyewear);
        GenerateSpecificCosmetic(component.Tshirt);
        GenerateSpecificCosmetic(component.Beak1);
        GenerateSpecificCosmetic(component.Beak2);
        GenerateSpecificCosmetic(component.BeakDesign);
        GenerateSpecificCosmetic(component.TshirtTop);
        GenerateSpecificCosmetic(component.TopBackAccessory);
        GenerateSpecificCosmetic(component.BackAccessory);
        GenerateSpecificCosmetic(component.FeetFront);
        GenerateSpecificCosmetic(component.FeetBack);
        GenerateSpecificCosmetic(component.Tail);
        GenerateSpecificCosmetic(component.HandAccessory);

        // Recomputed from what the layers end up showing, including BehindHair, which this
        // sequence does not generate.
        hasHair = layers[(int)component.HairTop].sprite != null || layers[(int)component.Hair].sprite != null || layers[(int)component.BehindHair].sprite != null;
        hasEyesMod = layers[(int)component.EyesTop].sprite != null;
    }
    
    /// <summary>
    /// Waits for the end of the frame so ReadPixels copies the finished frame. It then encodes the
    /// frame as a quality-100 JPEG, wraps it in a base64 data URI and hands it to
    /// JavaScriptHook.downloadBase64 with the file name result.jpg.
    /// </summary>
    private IEnumerator SaveScreenJPG()
    {
        yield return new WaitForEndOfFrame();

        Texture2D _image = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        _image.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        _image.Apply();

        byte[] imageArray = _image.EncodeToJPG(100);
        string dataUri = "data:img/jpg;base64," + System.Convert.ToBase64String(imageArray);

        JavaScriptHook.downloadBase64(dataUri, "result.jpg");
    }

    /// <summary>
    /// Picks one sprite for a layer. It builds the search path, seeds the pool with EMPTY, and
    /// keeps each sprite whose name contains the path and survives the chain of skip rules and
    /// chance rolls. Top-outfit names are dropped, one entry is drawn uniformly and shown, the has*
    /// flags are updated, and the pick goes to GenerateMatchingCosmetic. The gender parameter hides
    /// the field and defaults to 0.
    /// </summary>
    private void GenerateSpecificCosmetic(component cosmeticType, int gender = 0)
    {
        // Under genderlock every flag is forced on at each call, so all gates below apply whatever
        // was picked before.
        if (genderlock)
        {
            hasHeadPiece = true;
            hasMask = true;
            hasHair = true;
            hasHeadAccessory = true;
            hasHat = true;
            hasEyesTop = true;
            hasTshirt = true;
            hasEyesMod = true;
            hasEyes = true;
            hasBackAccessory = true;
            hasFeet = true;
            hasTail = true;
            hasSkin = true;
            hasBeak = true;
            hasBeakColor = true;
            hasEyewear = true;
            hasHandAccessory = true;
        }

        SpriteRenderer _layerRenderer = layers[(int)cosmeticType];
        string path;
        if (gender == 0)
        {
            // Matching below uses Contains, so Spr_Hair also matches Spr_HairTop names and
            // Spr_Eyes matches Spr_EyesTop names; an unsuffixed path also matches _M and _F names.
            path = "Spr_" + cosmeticType.ToString();
        }
        else
        {
            // For Hats with gender 2 this gives Spr_Hats_F.
            path = "Spr_" + cosmeticType.ToString() + (gender == 1 ? "_M" : "_F");
        }

        List<string> tempList = new List<string>();
        tempSpritesUniques.Clear();

        // EMPTY is a blank entry drawn like any sprite: with EMPTY and three survivors, the layer
        // ends blank one time in four. BehindHair gets a second blank, NO_BEHIND, so two of its
        // entries are blank.
        if (!(cosmeticType == component.Eyes || cosmeticType == component.Skin))
        {
            tempList.Add("EMPTY");
            if (cosmeticType == component.BehindHair) tempList.Add("NO_BEHIND");
        }            

        foreach (Sprite _sprite in sprites)
        {
            // Each gate draws a fresh roll, so a sprite that meets two gates of 50 survives about
            // one time in four.
            int _rand;

            if (_sprite.name.Contains(path))
            {
                // The renderer's GameObject name decides this: layers named BackR or BackL skip
                // these rules.
                if (_layerRenderer.name != "BackR" && _layerRenderer.name != "BackL")
                {
                    if (gender == 0)
                    {
                        // Without gender, a chosen head piece rules out every R_Hat name.
                        if (hasHeadPiece && _sprite.name.Contains("R_Hat"))
                        {
                            continue;
                        }
                    }

                    // && binds before ||, so this reads (hasMask && gender == 0) || gender == 1;
                    // with gender 1 the block applies whether or not a mask was picked.
                    if (hasMask && gender == 0 || gender == 1)
                    {
                        // Drops names containing Top, Bottom, Eyes (gender 0), Eyes_M (gender 1),
                        // HeadAccessory or R_Hat.
                        if (_sprite.name.Contains("Top") ||
                            _sprite.name.Contains("Bottom") ||
                            _sprite.name.Contains("Eyes") && gender == 0 ||
                            _sprite.name.Contains("Eyes_M") && gender == 1 ||
                            _sprite.name.Contains("HeadAccessory") ||
                            _sprite.name.Contains("R_Hat"))
                        {
                            continue;
                        }

                        if (_sprite.name.Contains("HairTop"))
                        {
                            _rand = Random.Range(1, 101);
                            if (_rand > maskChance)
                            {
                                continue;
                            }
                        }
                    }

                    // Names with L_Skin or R_Skin are always dropped here, whatever the flags.
                    if (_sprite.name.Contains("L_Skin") || _sprite.name.Contains("R_Skin"))
                    {
                        continue;
                    }              

                    // Hair_Top names are kept on a roll of at most hairChance after a hair pick
                    // for gender 0 or 2, or after a mask pick for gender 1.
                    if ((hasHair && (gender == 0 || gender == 2)) || (hasMask && gender == 1))
                    {
                        if (_sprite.name.Contains("Hair_Top"))
                        {
                            _rand = Random.Range(1, 101);
                            if (_rand > hairChance)
                            {
                                continue;
                            }
                        }
                    }

                    // By precedence this holds whenever hasHeadAccessory is set and the name
                    // contains R_Hat; such names are kept only on a roll of at most hairChance.
                    if (gender == 0 && hasHeadPiece && hasHeadAccessory && _sprite.name.Contains("R_Hat") || hasHeadAccessory && _sprite.name.Contains("R_Hat"))
                    {
                        _rand = Random.Range(1, 101);
                        if (_rand > hairChance)
                        {
                            continue;
                        }
                    }

                    // Reads as (hasEyesTop && gender == 0) || gender == 2: Eyes_Bottom names are
                    // dropped, and Eyes_Top names are kept on a roll of at most eyesModChance.
                    if (hasEyesTop && gender == 0 || gender == 2)
                    {
                        if (_sprite.name.Contains("Eyes_Bottom"))
                        {
                            continue;
                        }

                        if (_sprite.name.Contains("Eyes_Top"))
                        {
                            _rand = Random.Range(1, 101);
                            if (_rand > eyesModChance)
                            {
                                continue;
                            }
                        }
                    }

                    // Any name containing Top, not only shirts, is gated by tshirtChance.
                    if (hasTshirt && (gender == 0 || gender == 1))
                    {
                        if (_sprite.name.Contains("Top"))
                        {
                            _rand = Random.Range(1, 101);
                            if (_rand > tshirtChance)
                            {
                                continue;
                            }
                        }
                    }

                    // Gates every remaining candidate on layers other than BackR and BackL, not
                    // only back accessories; at the default of 5, about 5 in 100 get through.
                    if (hasBackAccessory)
                    {
                        _rand = Random.Range(1, 101);
                        if (_rand > backAccessoryChance)
                        {
                            continue;
                        }
                    }                    
                }

                // This sits outside the Back check, so BackR and BackL layers are gated here too.
                if (hasFeet && _sprite.name.Contains("Top"))
                {
                    _rand = Random.Range(1, 101);
                    if (_rand > feetChance)
                    {
                        continue;
                    }
                }
                                
                if (_layerRenderer.name != "BackR" && _layerRenderer.name != "BackL")
                {
                    // Contains("1") matches any name with the digit 1 anywhere, which includes
                    // every Beak1 name. For gender 0 this block and the next can both apply, each
                    // with its own roll against skinChance.
                    if (hasEyes && (gender == 0 || gender == 1))
                    {
                        if (_sprite.name.Contains("Base") ||
                            _sprite.name.Contains("Meh") ||
                            _sprite.name.Contains("Wide") ||
                            _sprite.name.Contains("1"))
                        {
                            _rand = Random.Range(1, 101);
                            if (_rand > skinChance)
                            {
                                continue;
                            }
                        }
                    }

                    if (hasEyes && (gender == 0 || gender == 2))
                    {
                        if (_sprite.name.Contains("Sleepy") ||
                            _sprite.name.Contains("Default") ||
                            _sprite.name.Contains("Normal") ||
                            _sprite.name.Contains("Focused"))
                        {
                            _rand = Random.Range(1, 101);
                            if (_rand > skinChance)
                            {
                                continue;
                            }
                        }
                    }

                    if (hasEyes && _sprite.name.Contains("BlinkAnimation"))
                    {
                        _rand = Random.Range(1, 101);
                        if (_rand > skinChance)
                        {
                            continue;
                        }
                    }
                }               

                // Gates every candidate of every layer, not only tails.
                if (hasTail)
                {
                    _rand = Random.Range(1, 101);
                    if (_rand > tailChance)
                    {
                        continue;
                    }
                }

                // Uses a fixed threshold of 3 rather than a chance field. Beak1, Beak2 and
                // BeakDesign renderers face two such rolls, so about 3 in 100 times 3 in 100,
                // roughly 9 in 10,000, get through; other layers face one roll, about 3 in 100.
                if (hasBeak)
                {
                    if (_layerRenderer.name == "BeakDesign")
                    {
                        _rand = Random.Range(1, 101);
                        if (_rand > 3)
                        {
                            continue;
                        }
                    }

                    if (_layerRenderer.name == "Beak1" || _layerRenderer.name == "Beak2")
                    {
                        _rand = Random.Range(1, 101);
                        if (_rand > 3)
                        {
                            continue;
                        }
                    }

                    _rand = Random.Range(1, 101);
                    if (_rand > 3)
                    {
                        continue;
                    }
                }

                // Once a beak color was picked, every candidate is gated by beakChance.
                if (hasBeakColor)
                {
                    _rand = Random.Range(1, 101);
                    if (_rand > beakChance)
                    {
                        continue;
                    }
                }

                // gender here is the parameter, so the fixed 90 applies only to calls that pass 2.
                if (hasEyewear)
                {
                    _rand = Random.Range(1, 101);
                    if (_rand > (gender == 2 ? 90 : eyewearChance))
                    {
                        continue;
                    }
                }

                if (hasHandAccessory)
                {
                    _rand = Random.Range(1, 101);
                    if (_rand > (gender == 2 ? 90 : handAccessoryChance))
                    {
                        continue;
                    }
                }
                
                tempList.Add(_sprite.name);
            }
        }

        // For these layers, tempList is copied in order, duplicates included, without the names
        // that contain M_Top, F_Top or Top_Outfit.
        if (cosmeticType != component.FeetFront && cosmeticType != component.HandAccessory)
        {
            bool isAdded; 
            foreach (string _name in tempList)
            {
                isAdded = false;
                foreach (string _name1 in tempSpritesUniques)
                {
                    if (_name1.Contains("M_Top") || _name1.Contains("Top_Outfit") && _name.Contains("Top") ||
                        _name1.Contains("F_Top") || _name1.Contains("Top_Outfit") && _name.Contains("Top"))
                    {
                        isAdded = true;
                        break;
                    }
                }

                if (isAdded)
                    break;

                if (!(_name.Contains("M_Top") || _name.Contains("Top_Outfit") && _name.Contains("Top") ||
                    _name.Contains("F_Top") || _name.Contains("Top_Outfit") && _name.Contains("Top")))
                {
                    tempSpritesUniques.Add(_name);
                }
            }
        }
        else
        {
            // FeetFront and HandAccessory keep every survivor, Top-outfit names included.
            foreach (string _name in tempList)
            {
                tempSpritesUniques.Add(_name);
            }
        }

        // Uniform draw over 0..Count-1. Eyes and Skin have no EMPTY seed, so they need at least
        // one surviving sprite for this index to exist.
        int randNum = Random.Range(0, tempSpritesUniques.Count);
        if (tempSpritesUniques[randNum] == "EMPTY" || tempSpritesUniques[randNum] == "NO_BEHIND")
        {
            // A blank pick hides the layer, drops its light and returns before the flag updates
            // and the matching pass.
            Color _color = new Color(_layerRenderer.color.r, _layerRenderer.color.g, _layerRenderer.color.b, 0f);
            _layerRenderer.color = _color;
            _layerRenderer.sprite = null;
            Destroy(_layerRenderer.GetComponent<Light2D>());
            return;
        }

        // From here on, path holds the chosen sprite's full name.
        path = tempSpritesUniques[randNum];

        Color _newColor = new Color(1, 1, 1, 1);
        _layerRenderer.color = _newColor;
        _layerRenderer.sprite = spriteDict[path];

        // If the matching pass then picks another Hat or HeadPiece, it replaces this light;
        // otherwise this light stays, and the matching pass may tint it.
        if (path.Split("_")[(int)section.layer] == "Hat" || path.Split("_")[(int)section.layer] == "HeadPiece")
        {
            UnityEngine.Rendering.Universal.Light2D _light = _layerRenderer.gameObject.AddComponent<Light2D>() as UnityEngine.Rendering.Universal.Light2D;
            _light.color = Color.white;
            _light.intensity = 0.25f;
            _light.SetFalloffIntensity(2f);
            _light.pointLightInnerAngle = 360f;
            _light.pointLightOuterAngle = 360f;
            _light.pointLightInnerRadius = 0f;
            _light.pointLightOuterRadius = 1f;

            if (path.Split("_")[(int)section.itemID] == "4" && path.Split("_")[(int)section.Color] == "3")
            {
                Instantiate(Resources.Load("Eye_Effect"), _layerRenderer.transform, false);
            }
        }

        // Only picks for these three layers set flags, and the first substring that matches wins:
        // Tshirt_Top is tested before Tshirt and Beak1 before Beak, and an Eyes_Top name sets
        // hasEyes while a plain Eyes match sets hasEyesTop.
        if (cosmeticType == component.HairTop || cosmeticType == component.HeadAccessory || cosmeticType == component.Hair)
        {
            if (path.Contains("HeadPiece"))
            {
                hasHeadPiece = true;
            }
            else if (path.Contains("Mask"))
            {
                hasMask = true;
            }
            else if (path.Contains("HeadAccessory"))
            {
                hasHeadAccessory = true;
            }
            else if (path.Contains("Hat"))
            {
                hasHat = true;
            }
            else if (path.Contains("Tshirt_Top") || path.Contains("Top_Outfit"))
            {
                hasTshirt = true;
            }
            else if (path.Contains("Tshirt"))
            {
                hasTshirt = true;
                // A Tshirt name that also contains BackAccessory switches on the back-accessory
                // gate as well.
                if (path.Contains("BackAccessory"))
                    hasBackAccessory = true;
            }
            else if (path.Contains("Eyes_Top"))
            {
                hasEyes = true;
            }
            else if (path.Contains("Body"))
            {
                hasSkin = true;
            }
            else if (path.Contains("Eyes"))
            {
                hasEyesTop = true;
            }            
            else if (path.Contains("Feet_Top"))
            {
                hasFeet = true;
            }
            else if (path.Contains("Tail"))
            {
                hasTail = true;
            }
            else if (path.Contains("Beak1"))
            {
                hasBeakColor = true;
            }
            else if (path.Contains("Beak") || path.Contains("BeakDesign") || path.Contains("Beak_"))
            {
                hasBeak = true;
            }
            else if (path.Contains("Eyewear"))
            {
                hasEyewear = true;
            }
            else if (path.Contains("HandAccessory"))
            {
                hasHandAccessory = true;
            }
            else if (path.Contains("TopAccessory") || path.Contains("Top_Accessory"))
            {
                hasBackAccessory = true;
            }
        }

        // The matching pass writes to the same layer, so whatever it picks replaces the sprite set
        // above.
        if (cosmeticType != component.FeetFront && cosmeticType != component.HandAccessory)
            GenerateMatchingCosmetic(cosmeticType, path);
    }

    /// <summary>
    /// Chooses a companion for refSprite on the same layer. It collects sprites whose name contains
    /// the reference's layer field, skips names by the reference's itemID and layer rules, then
    /// draws one and shows it with the same light and flip handling. Unlike
    /// GenerateSpecificCosmetic, it scans all sprites, not only those under the search path.
    /// </summary>
    private void GenerateMatchingCosmetic(component cosmeticType, string refSprite)
    {
        SpriteRenderer _layerRenderer = layers[(int)cosmeticType];

        string path;

        path = "Spr_" + cosmeticType.ToString();
        // Reads the gender field; further down, path is only tested for Eyewear, Hair_Top and
        // Hair_Back.
        if (gender != 0)
        {
            path += (gender == 1 ? "_M" : "_F");
        }

        // Fields of the reference name, read by section index: itemID decides most skips, and
        // layer decides what counts as a match.
        string[] styleRef = refSprite.Split("_");
        tempSprites.Clear();
        tempSpritesUniques.Clear();

        // Once set, this flag is never cleared inside the loop, so every later sprite fails the
        // final match test; only sprites collected before it was set remain candidates.
        bool hasNoneOption = false;

        foreach (Sprite _sprite in sprites)
        {
            // These itemID rules drop candidates outright, on every layer including BackR and
            // BackL.
            if (_sprite.name.Contains("R_Hair_Back") && styleRef[(int)section.itemID] == "119")
            {
                continue;
            }

            if (_sprite.name.Contains("R_Hair_Top") && styleRef[(int)section.itemID] == "119")
            {
                continue;
            }

            if (_sprite.name.Contains("R_Hair_Top") && styleRef[(int)section.itemID] == "6")
            {
                continue;
            }

            if (_sprite.name.Contains("Top") && styleRef[(int)section.itemID] == "137")
            {
                continue;
            }

            if (_layerRenderer.name != "BackR" && _layerRenderer.name != "BackL")
            {
                if (_sprite.name.Contains("R_Hat") && styleRef[(int)section.itemID] == "130" && cosmeticType != component.HeadAccessory)
                {
                    continue;
                }

                // On the Mask layer, a HairTop sprite under reference itemID 233 ends collection
                // instead of being skipped.
                if (_sprite.name.Contains("HairTop") && styleRef[(int)section.itemID] == "233")
                {
                    if (cosmeticType == component.Mask)
                        hasNoneOption = true;
                    else
                        continue;
                }

                if (_sprite.name.Contains("Tshirt_Top") && styleRef[(int)section.itemID] == "233")
                {
                    continue;
                }

                if (_sprite.name.Contains("BackAccessory") && styleRef[(int)section.itemID] == "305")
                {
                    continue;
                }           
                
                if (_sprite.name.Contains("Eyes_Bottom") && styleRef[(int)section.itemID] == "418")
                {
                    continue;
                }     
            }

            if (_sprite.name.Contains("Top") && styleRef[(int)section.itemID] == "219")
            {
                continue;
            }

            if (_layerRenderer.name != "BackR" && _layerRenderer.name != "BackL")
            {
                if (_sprite.name.Contains("Meh") && styleRef[(int)section.itemID] == "194")
                {
                    continue;
                }

                if (_sprite.name.Contains("BlinkAnimation") && styleRef[(int)section.itemID] == "111")
                {
                    continue;
                }                
            }

            if (_sprite.name.Contains("BeakDesign") && styleRef[(int)section.itemID] == "420")
            {
                continue;
            }

            // For a Hat reference, the first hair sprite that lacks Hat in its name and carries F_
            // or M_ ends collection when the reference itemID is in the list, or when the
            // reference Gender field matches that sprite's marker.
            if (_layerRenderer.name != "BackR" && _layerRenderer.name != "BackL")
            {
                if (styleRef[(int)section.layer] == "Hat")
                {
                    if ((_sprite.name.Contains("Hair_Top") || _sprite.name.Contains("Hair_Front") || _sprite.name.Contains("Hair_Back")) && !_sprite.name.Contains(styleRef[(int)section.layer]))
                    {
                        if ((styleRef[(int)section.itemID] == "6" ||
                             styleRef[(int)section.itemID] == "273" ||
                             styleRef[(int)section.itemID] == "274" ||
                             styleRef[(int)section.itemID] == "275" ||
                             styleRef[(int)section.itemID] == "276") &&
                            (_sprite.name.Contains("F_") || _sprite.name.Contains("M_")))
                        {
                            hasNoneOption = true;
                        }
                        else if (styleRef[(int)section.Gender] == "1" &&
                                 _sprite.name.Contains("M_"))
                        {
                            hasNoneOption = true;
                        }
                        else if (styleRef[(int)section.Gender] == "2" &&
                                 _sprite.name.Contains("F_"))
                        {
                            hasNoneOption = true;
                        }
                    }
                }

                // Hat00 sprites work the same way: listed itemIDs end collection at the first one,
                // as does a Gender field of 1 or 2 with the matching M_ or F_ marker.
                if (styleRef[(int)section.layer] == "Hat" && _sprite.name.Contains("Hat00"))
                {
                    if (styleRef[(int)section.itemID] == "16" ||
                        styleRef[(int)section.itemID] == "40" ||
                        styleRef[(int)section.itemID] == "42" ||
                        styleRef[(int)section.itemID] == "44" ||
                        styleRef[(int)section.itemID] == "46" ||
                        styleRef[(int)section.itemID] == "48")
                    {
                        hasNoneOption = true;
                    }
                    else if (styleRef[(int)section.Gender] == "1" &&
                             _sprite.name.Contains("M_"))
                    {
                        hasNoneOption = true;
                    }
                    else if (styleRef[(int)section.Gender] == "2" &&
                             _sprite.name.Contains("F_"))
                    {
                        hasNoneOption = true;
                    }
                }

                // These checks do not look at the sprite, so for a matching reference they set
                // hasNoneOption on the first sprite that gets this far, nothing is collected, and
                // the layer keeps the first pick.
                if (styleRef[(int)section.layer] == "Shirt" || styleRef[(int)section.layer] == "Glasses" || styleRef[(int)section.layer] == "HeadPiece" || styleRef[(int)section.layer] == "Hand")
                {
                    if (styleRef[(int)section.itemID] == "15" ||
                        styleRef[(int)section.itemID] == "16" ||
                        styleRef[(int)section.itemID] == "17" ||
                        styleRef[(int)section.itemID] == "18" ||
                        styleRef[(int)section.itemID] == "19" ||
                        styleRef[(int)section.itemID] == "20")
                    {
                        hasNoneOption = true;
                    }
                }

                // itemID 63 alone has the same effect, whatever the reference's layer.
                if (styleRef[(int)section.itemID] == "63")
                {
                    hasNoneOption = true;
                }

                if (styleRef[(int)section.layer] == "Beak" && cosmeticType == component.BehindHair)
                {
                    if (styleRef[(int)section.itemID] == "5")
                    {
                        hasNoneOption = true;
                    }
                }

                // For an Eyes reference, Eyes00 sprites with the other gender marker are skipped,
                // and itemIDs 48 to 52 end collection.
                if (styleRef[(int)section.layer] == "Eyes" && _sprite.name.Contains("Eyes00"))
                {
                    if (styleRef[(int)section.Gender] == "1" &&
                        _sprite.name.Contains("F_"))
                    {
                        continue;
                    }

                    if (styleRef[(int)section.Gender] == "2" &&
                        _sprite.name.Contains("M_"))
                    {
                        continue;
                    }

                    if (styleRef[(int)section.itemID] == "48" ||
                        styleRef[(int)section.itemID] == "49" ||
                        styleRef[(int)section.itemID] == "50" ||
                        styleRef[(int)section.itemID] == "51" ||
                        styleRef[(int)section.itemID] == "52")
                    {
                        hasNoneOption = true;
                    }
                }

                // For an Accessory reference, the first sprite containing Accessory ends
                // collection.
                if (styleRef[(int)section.category] == "Accessory")
                {
                    if (_sprite.name.Contains("Accessory"))
                    {
                        hasNoneOption = true;
                    }
                }
            }

            // This is the main test: the name must contain the reference's layer field, so a
            // reference with layer Hat draws from every name containing Hat, across all layers.
            if (_sprite.name.Contains(styleRef[(int)section.layer]) && !hasNoneOption)
            {
                // For renderers whose name contains Back, the shared hasEyesMod is rewritten for
                // each candidate, false for MHead names and true otherwise, and the last value
                // persists after the call.
                if (_layerRenderer.name.Contains("Back"))
                {
                    if (_sprite.name.Contains("MHead"))
                    {
                        hasEyesMod = false;
                    }
                    else
                    {
                        hasEyesMod = true;
                    }
                }

                if (hasEyesMod)
                {
                    // The negations joined by || are true unless the name contains Top, Bottom and
                    // Tshirt together, so only such names survive while hasEyesMod is set.
                    if (!_sprite.name.Contains("Top") || !_sprite.name.Contains("Bottom") || !_sprite.name.Contains("Tshirt"))
                    {
                        continue;
                    }
                }

                // Reads as (empty Gender field && F_) || M_: any M_ name is skipped, and F_ names
                // are skipped only when the reference Gender field is empty.
                if (cosmeticType == component.FeetFront)
                {
                    if (styleRef[(int)section.Gender] == "" && 
                        _sprite.name.Contains("F_") || _sprite.name.Contains("M_"))
                        continue;
                }

                if (cosmeticType == component.HandAccessory)
                {
                    if (styleRef[(int)section.Gender] == "" &&
                        _sprite.name.Contains("F_") || _sprite.name.Contains("M_"))
                        continue;
                }

                if (cosmeticType == component.Beak1 || cosmeticType == component.Beak2 || cosmeticType == component.BeakDesign)
                {
                    if (_sprite.name.Contains("Block"))
                        continue;
                }

                // For BehindHair with reference itemID 5, the method returns at the first
                // candidate that gets here, leaving the layer as the first pick set it.
                if (cosmeticType == component.BehindHair)
                {
                    if (styleRef[(int)section.itemID] == "5")
                    {
                        return;
                    }
                }

                tempSprites.Add(_sprite.name);
            }
        }

        // The same Top-outfit pass as in GenerateSpecificCosmetic, applied here to every layer.
        foreach (string _name in tempSprites)
        {
            bool isAdded = false;
            foreach (string _name1 in tempSpritesUniques)
            {
                if (_name1.Contains("M_Top") || _name1.Contains("Top_Outfit") && _name.Contains("Top") ||
                    _name1.Contains("F_Top") || _name1.Contains("Top_Outfit") && _name.Contains("Top"))
                {
                    isAdded = true;
                    break;
                }
            }

            if (isAdded)
                break;

            if (!(_name.Contains("M_Top") || _name.Contains("Top_Outfit") && _name.Contains("Top") ||
                  _name.Contains("F_Top") || _name.Contains("Top_Outfit") && _name.Contains("Top")))
            {
                tempSpritesUniques.Add(_name);
            }                
        }

        // No EMPTY is added in this method, so an empty list keeps the first pick. A hit on EMPTY
        // can only come from a sprite with that exact name.
        if (tempSpritesUniques.Count == 0)
            return;
        int randNum = Random.Range(0, tempSpritesUniques.Count);
        if (tempSpritesUniques[randNum] == "EMPTY")
        {
            Color _color = new Color(_layerRenderer.color.r, _layerRenderer.color.g, _layerRenderer.color.b, 0f);
            _layerRenderer.color = _color;
            _layerRenderer.sprite = null;
            Destroy(_layerRenderer.GetComponent<Light2D>());
            return;
        }

        // A Back-named layer that lands on an M_Top sprite leaves hasEyesMod on.
        if (_layerRenderer.name.Contains("Back") && tempSpritesUniques[randNum].Contains("M_Top"))
            hasEyesMod = true;

        Color _newColor = new Color(1, 1, 1, 1);
        _layerRenderer.color = _newColor;
        _layerRenderer.sprite = spriteDict[tempSpritesUniques[randNum]];

        if (tempSpritesUniques[randNum].Split("_")[(int)section.layer] == "Hat" || tempSpritesUniques[randNum].Split("_")[(int)section.layer] == "HeadPiece")
        {
            // DestroyImmediate removes any light GenerateSpecificCosmetic just added to this
            // layer, so the new light is the only one; a deferred Destroy would leave both in
            // place for the rest of the frame.
            foreach (UnityEngine.Rendering.Universal.Light2D _oldLight in _layerRenderer.GetComponents<UnityEngine.Rendering.Universal.Light2D>())
                DestroyImmediate(_oldLight);
            UnityEngine.Rendering.Universal.Light2D _light = _layerRenderer.gameObject.AddComponent<Light2D>() as UnityEngine.Rendering.Universal.Light2D;
            _light.color = Color.white;
            _light.intensity = 0.25f;
            _light.SetFalloffIntensity(2f);
            _light.pointLightInnerAngle = 360f;
            _light.pointLightOuterAngle = 360f;
            _light.pointLightInnerRadius = 0f;
            _light.pointLightOuterRadius = 1f;

            if (tempSpritesUniques[randNum].Split("_")[(int)section.itemID] == "4" && tempSpritesUniques[randNum].Split("_")[(int)section.Color] == "3")
            {
                Instantiate(Resources.Load("Eye_Effect"), _layerRenderer.transform, false);
            }
        }


        // Tints the last Light2D on the object with the palette entry for the pick's Color field,
        // so "2" gives colors[1]. For a Hat or HeadPiece pick this is the light just added;
        // otherwise it can be one left by the first pick. The field must parse as an integer from
        // 1 to the palette length, and Eyewear layers keep white.
        UnityEngine.Rendering.Universal.Light2D[] _lights = _layerRenderer.GetComponents<UnityEngine.Rendering.Universal.Light2D>();
        UnityEngine.Rendering.Universal.Light2D _light1 = _lights.Length > 0 ? _lights[_lights.Length - 1] : null;
        if (_light1 != null && !path.Contains("Eyewear"))
        {
            _light1.color = colors[int.Parse(tempSpritesUniques[randNum].Split("_")[(int)section.Color]) - 1];
        }

        if (path.Contains("Hair_Top"))
        {
            _layerRenderer.transform.localPosition = new Vector3(_layerRenderer.transform.localPosition.x, _layerRenderer.transform.localPosition.y, -1.3f);
        }
        else if (path.Contains("Hair_Back"))
        {
            _layerRenderer.transform.localPosition = new Vector3(_layerRenderer.transform.localPosition.x, _layerRenderer.transform.localPosition.y, .4f);            

            if (tempSpritesUniques[randNum].Split("_")[(int)section.itemID] == "20")
            {
                _layerRenderer.transform.localPosition = new Vector3(_layerRenderer.transform.localPosition.x, _layerRenderer.transform.localPosition.y, 10f);
            }
        }

        _layerRenderer.flipX = false;
        // Flips for any R_ or _R substring in the name, so a field that starts with R also
        // triggers it.
        if (tempSpritesUniques[randNum].Contains("R_") || 
            tempSpritesUniques[randNum].Contains("_R"))
        {
            _layerRenderer.flipX = true;
        }
    }

    /// <summary>
    /// Endless build cycle: generate, hold for 10 seconds of scaled time, clear, then let one frame
    /// pass with empty layers before the next build.
    /// </summary>
    private IEnumerator CycleCosmetics()
    {
        while (true)
        {
            GenerateCosmetic();
            yield return new WaitForSeconds(10f);
            ClearGoose();
            yield return null;
        }
    }
    
    /// <summary>
    /// Values are indices into layers, and each member's ToString builds the search path, so
    /// renaming or renumbering a member changes which renderer and which sprites it uses.
    /// </summary>
    private enum component
    {
        Skin = 2,
        FeetBack = 3,
        FeetFront = 4,
        BackAccessory = 5,
        Tail = 6,
        Tshirt = 7,
        HandAccessory = 8,
        TopBackAccessory = 9,
        TshirtTop = 10,
        AccessoryBehind = 11,
        BehindHat = 12,
        Eyes = 13,
        BlinkAnimation = 14,
        EyesTop = 15,
        BehindHair = 16,
        Beak2 = 17,
        BeakDesign = 18,
        Hair = 19,
        HairTop = 20,
        Hats = 21,
        HeadAccessory = 22,
        Eyewear = 23,
        Beak1 = 24,
        Mask = 25,
    }

    /// <summary>
    /// Positions of the underscore-separated fields in a sprite name; Gender at 4 means five fields
    /// are needed wherever it is read.
    /// </summary>
    private enum section
    {
        category = 0,
        layer,
        itemID,
        Color,
        Gender,
    }
}
