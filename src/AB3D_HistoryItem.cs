/*
 * Fills one history row from an iG08_HistoryItem by turning its numeric codes into NGUI sprite
 * names. SetHistoryData picks the layout from m_prizeType. It uses GetAnimalSpriteName and
 * GetPokerSpriteName for the animal, colour and card icons. The odds badge and the free-count
 * label appear only for the prize types that use them. Every branch sets the card sprite, so a
 * reused row never keeps an old card.
 */
using UnityEngine;

public class AB3D_HistoryItem : MonoBehaviour
{
    public UISprite _animalSprite;
    public UISprite _poker;
    public UISprite _odds;
    public UILabel _freeCount;

    /// <summary>
    /// These names are looked up in the sprites' atlas, so each must match its entry character for
    /// character.
    /// </summary>
    private string _allYallow = "all_yallow";
    private string _allGreen = "all_green";
    private string _allRed = "all_red";

    private string _allLion = "lion_all";
    private string _allHorse = "Horse_all";
    private string _allPenguin = "Penguin_all";
    private string _allSquirrel = "Squirrel_all";

    private string _lionYallow = "lion_yallow";
    private string _lionGreen = "lion_green";
    private string _lionRed = "lion_red";

    private string _horseYallow = "Horse_yallow";
    private string _horseGreen = "Horse_green";
    private string _horseRed = "Horse_red";

    private string _penguinYallow = "Penguin_yallow";
    private string _penguinGreen = "Penguin_green";
    private string _penguinRed = "Penguin_red";

    private string _squirrelYallow = "Squirrel_yallow";
    private string _squirrelGreen = "Squirrel_green";
    private string _squirrelRed = "Squirrel_red";

    private string _spade = "black_blue";
    private string _heart = "heart_blue";
    private string _joker = "joker_blue";
    private string _wild = "wheel_wild";


    void Start()
    {
    }

    void Update()
    {
    }

    public void SetHistoryData(iG08_HistoryItem _historyItem)
    {
        // Type 2 shows a whole-colour icon keyed by m_colorPrizeColor: 1 red, 2 green, 3 yellow. A
        // colour outside 1 to 3 leaves the sprite name from the previous call in place.
        if (_historyItem.m_prizeType == 2)
        {
            if (_historyItem.m_colorPrizeColor == 1)
            {
                _animalSprite.spriteName = _allRed;
            }
            else if (_historyItem.m_colorPrizeColor == 2)
            {
                _animalSprite.spriteName = _allGreen;
            }
            else if (_historyItem.m_colorPrizeColor == 3)
            {
                _animalSprite.spriteName = _allYallow;
            }

            _poker.spriteName = GetPokerSpriteName(_historyItem.m_pokerPrize);

            // Types 2 and 3 have no odds badge or free count, so both stay hidden.
            _odds.gameObject.SetActive(false);
            _freeCount.gameObject.SetActive(false);
        }
        else if (_historyItem.m_prizeType == 3)
        {
            if (_historyItem.m_animalPrizeAnimalSymbol == 1)
            {
                _animalSprite.spriteName = _allLion;
            }
            else if (_historyItem.m_animalPrizeAnimalSymbol == 2)
            {
                _animalSprite.spriteName = _allHorse;
            }
            else if (_historyItem.m_animalPrizeAnimalSymbol == 3)
            {
                _animalSprite.spriteName = _allPenguin;
            }
            else if (_historyItem.m_animalPrizeAnimalSymbol == 4)
            {
                _animalSprite.spriteName = _allSquirrel;
            }

            _poker.spriteName = GetPokerSpriteName(_historyItem.m_pokerPrize);

            _odds.gameObject.SetActive(false);
            _freeCount.gameObject.SetActive(false);
        }
        else if (_historyItem.m_prizeType == 5)
        {
            _animalSprite.spriteName = GetAnimalSpriteName(_historyItem.m_symbolAnimal, _historyItem.m_symbolColor);
            _poker.spriteName = GetPokerSpriteName(_historyItem.m_pokerPrize);

            // The badge is switched on first and switched off again when the odds are not 2, 3 or
            // 4. For example, odds of 5 show no badge.
            _odds.gameObject.SetActive(true);

            if (_historyItem.m_extraOddsPrizeOdds == 2)
            {
                _odds.spriteName = "2x";
            }
            else if (_historyItem.m_extraOddsPrizeOdds == 3)
            {
                _odds.spriteName = "3x";
            }
            else if (_historyItem.m_extraOddsPrizeOdds == 4)
            {
                _odds.spriteName = "4x";
            }
            else
            {
                _odds.gameObject.SetActive(false);
            }
            
            _freeCount.gameObject.SetActive(false);
        }
        else if (_historyItem.m_prizeType == 4)
        {
            _animalSprite.spriteName = ("empty_all");
            _poker.spriteName = GetPokerSpriteName(_historyItem.m_pokerPrize);

            _odds.gameObject.SetActive(false);
            _freeCount.gameObject.SetActive(true);
            _freeCount.text = "" + _historyItem.m_freeRunCounts;
        }
        else if (_historyItem.m_prizeType == 6)
        {
            _animalSprite.spriteName = "B";
            _poker.spriteName = GetPokerSpriteName(_historyItem.m_pokerPrize);

            _odds.gameObject.SetActive(false);
            _freeCount.gameObject.SetActive(false);
        }
        else
        {
            _animalSprite.spriteName = GetAnimalSpriteName(_historyItem.m_symbolAnimal, _historyItem.m_symbolColor);
            _poker.spriteName = GetPokerSpriteName(_historyItem.m_pokerPrize);

            _odds.gameObject.SetActive(false);
            _freeCount.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Maps a colour code (1 red, 2 green, 3 yellow) and an animal code (1 lion, 2 horse, 3
    /// penguin, 4 squirrel) to a sprite name, checking colour first. For example, animal 2 with
    /// colour 3 gives Horse_yallow. Any code outside these ranges returns string.Empty.
    /// </summary>
    public string GetAnimalSpriteName(sbyte m_resultAnimal, sbyte m_resultColor)
    {
        if (m_resultColor == 1)
        {
            if (m_resultAnimal == 1)
            {
                return _lionRed;
            }
            else if (m_resultAnimal == 2)
            {
                return _horseRed;
            }
            else if (m_resultAnimal == 3)
            {
                return _penguinRed;
            }
            else if (m_resultAnimal == 4)
            {
                return _squirrelRed;
            }
            return string.Empty;
        }
        else if (m_resultColor == 2)
        {
            if (m_resultAnimal == 1)
            {
                return _lionGreen;
            }
            else if (m_resultAnimal == 2)
            {
                return _horseGreen;
            }
            else if (m_resultAnimal == 3)
            {
                return _penguinGreen;
            }
            else if (m_resultAnimal == 4)
            {
                return _squirrelGreen;
            }
            return string.Empty;
        }
        else if (m_resultColor == 3)
        {
            if (m_resultAnimal == 1)
            {
                return _lionYallow;
            }
            else if (m_resultAnimal == 2)
            {
                return _horseYallow;
            }
            else if (m_resultAnimal == 3)
            {
                return _penguinYallow;
            }
            else if (m_resultAnimal == 4)
            {
                return _squirrelYallow;
            }
            return string.Empty;
        }
        return string.Empty;
    }
    /// <summary>
    /// Maps the card code to its icon: 0 heart, 1 spade, 2 joker, 3 wild. Any other code returns
    /// string.Empty.
    /// </summary>
    public string GetPokerSpriteName(sbyte m_pokerPrize)
    {
        if (m_pokerPrize == 1)
        {
            return _spade;
        }
        else if (m_pokerPrize == 0)
        {
            return _heart;
        }
        else if (m_pokerPrize == 2)
        {
            return _joker;
        }
        else if (m_pokerPrize == 3)
        {
            return _wild;
        }

        return string.Empty;
    }

}
