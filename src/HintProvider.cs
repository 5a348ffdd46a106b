/*
 * Maps levels to localized hint strings by scanning the Dict enum names once in Start. Names with
 * HINT_LEVEL_ bind one entry to one level, and names with HINT_RANGE_ add an entry to a list that
 * every level in a span shares. GetHint checks the single-level map first and the ranged lists
 * second. Start must run before GetHint.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal class HintProvider : Hint, Provider
{
    private const string HintLevelString = "HINT_LEVEL_";
    private const string HintRangeString = "HINT_RANGE_";

    private Dictionary<int, Dict> _levelSpecificHints;
    private Dictionary<int, List<Dict>> _rangedHints;

    public HintProvider()
    {
    }

    public void Start()
    {
        _levelSpecificHints = new Dictionary<int, Dict>();
        _rangedHints = new Dictionary<int, List<Dict>>();
        // Only names containing one of the two markers are used; all other enum names are skipped.
        // A later level entry with the same number replaces an earlier one.
        foreach (Dict dict in Enum.GetValues(typeof(Dict)))
        {
            string enumString = Enum.GetName(typeof(Dict), dict);
            if (enumString.Contains(HintLevelString))
            {
                int level;
                if (int.TryParse(enumString.Remove(0, HintLevelString.Length), out level))
                {
                    _levelSpecificHints[level] = dict;
                }
                else
                {
                    throw new Exception(dict + " => localization dict type has no specific level!");
                }
            }
            else if (enumString.Contains(HintRangeString))
            {
                // HINT_RANGE_5_10 leaves 5_10, which gives from 5 and to 10, and the entry joins
                // the list those levels share.
                enumString = enumString.Remove(0, HintRangeString.Length);
                string[] range = enumString.Split('_');
                int from = int.Parse(range[0]);
                int to = int.Parse(range[1]);
                List<Dict> rangeHints = GetListFor(from, to);
                rangeHints.Add(dict);
            }
        }
    }

    /// <summary>
    /// If any level from from to to already maps to a list, the first one found is returned and no
    /// keys are added. Otherwise every level in the span maps to one new list, so an entry added
    /// through it is visible from each of those levels.
    /// </summary>
    private List<Dict> GetListFor(int from, int to)
    {
        for (int i = from; i <= to; i++)
        {
            if (_rangedHints.ContainsKey(i))
            {
                return _rangedHints[i];
            }
        }
        _rangedHints[from] = new List<Dict>();
        for (int i = from + 1; i <= to; i++)
        {
            _rangedHints[i] = _rangedHints[from];
        }
        return _rangedHints[from];
    }

    public void Destroy()
    {
        _levelSpecificHints.Clear();
        _levelSpecificHints = null;
        _rangedHints.Clear();
        _rangedHints = null;
    }

    public string GetHint(int levelId)
    {
        Localization localization = Locator.GetLocalization();
        if (_levelSpecificHints.ContainsKey(levelId))
        {
            return localization.GetString(_levelSpecificHints[levelId]);
        }
        if (_rangedHints.ContainsKey(levelId))
        {
            List<Dict> hints = _rangedHints[levelId];
            // Range with int bounds excludes the upper bound, so the index runs from 0 to Count-1;
            // Start puts at least one entry in every list.
            int hintId = UnityEngine.Random.Range(0, hints.Count);
            return localization.GetString(_rangedHints[levelId][hintId]);
        }
        return string.Empty;
    }
}
