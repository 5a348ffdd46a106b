/*
 * Button hook whose click runs the static SaveLoadService.levelReport. That method logs one
 * tab-separated summary line per numbered level file in Resources/Levels.
 */
using LevelMetaData;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class LevelReportButton : MonoBehaviour
{
    public Button reportButton;

    // Use this for initialization
    void Start()
    {
        reportButton.onClick.AddListener(OnReportClick);
    }

    private void OnReportClick()
    {
        SaveLoadService.levelReport();
    }
}
