/*
 * Static state shared by the scripts: the phase, the alert queue AlertUI shows, and the server
 * connection that Awake opens from the host and port set on the scene.
 */
using System.Collections.Generic;
using UnityEngine;

internal class MainController : MonoBehaviour
{
    public static GameStateEnum GameState;

    public static AppServerClient AppServerClient;

    public static List<AlertData> AlertList = new List<AlertData>();

    [SerializeField] private string _host;

    [SerializeField] private int _port;

    private void Awake()
    {
        AppServerClient = new AppServerClient(_host, _port);
    }
}
