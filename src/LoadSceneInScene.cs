/*
 * Runs a nightmare level as an additive scene on top of the current one. NigtmareCall picks an
 * entry from _NMlist, and LoadNightmare parks every root object of the active scene under the
 * inactive SceneSaver, loads the entry's scene, and waits for ESC or ReSleep. ReSleep reloads the
 * scene while restarts remain, and ESC ends the sleep; either way the scene is unloaded, the
 * parked objects are restored and the Player gets the result. LoadNightmareCor holds the running
 * coroutine, so calls made while one runs are ignored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSceneInScene : MonoBehaviour
{
    public string _Main = "LVL 1";
    private string _Nightmare = "ShipV1";

    [Serializable]
    public class NMstruct
    {
        public string Name;
        public int Hard;
        public int Restart;
    }

    /// <summary>
    /// Entries are reference objects, so the Hard increment after a win persists in this list.
    /// Restart counts attempts: a value of 3 allows two reloads.
    /// </summary>
    private List<NMstruct> _NMlist = new List<NMstruct> { new NMstruct() { Name = "ShipV1", Hard = 0, Restart = 3 },
                                                        new NMstruct() { Name = "Snowballs", Hard = 0, Restart = 0 },
                                                        new NMstruct() { Name = "Zombie attack", Hard = 0, Restart = 0 } };
    /// <summary>
    /// Difficulty of the running nightmare: the larger of the requested value and the entry's Hard.
    /// </summary>
    private int _HARD = 0;
    public int GetHARD() { return _HARD; }

    private int RestartCount = 3;

    public Transform _SceneSaver;
    public Player _Player;
    private bool StartLoad;
    public List<int> selLVL = new List<int>();
    public int selectedLVL = -1;
    private bool firstSelectLVL = true;
    private int prev_selLVL = -1;

    public List<bool> _GOstates = new List<bool>();
    private Coroutine LoadNightmareCor;
    private bool EndSleep;
    private bool EndWin;
    private bool RestartSleep;

    void Start()
    {
        _Player = FindObjectOfType<Player>();

        // Primes the pool so that the first NigtmareCall gets a real index rather than -1.
        SelectLVL();
    }

    void Update()
    {

    }

    /// <summary>
    /// The first call only fills selLVL with the indices 0..Count-1 and returns -1. Later calls
    /// draw a random index without repeats and refill the pool once it empties, so with three
    /// entries, each run of three calls uses every level once.
    /// </summary>
    private int SelectLVL()
    {
        int rnd = 0;

        if (firstSelectLVL) 
        {
            for (int i = 0; i < _NMlist.Count; i++) { selLVL.Add(i); }

            firstSelectLVL = false;
            return -1; 
        }

        rnd = UnityEngine.Random.Range(0, selLVL.Count);

        int picked = selLVL[rnd];
        selLVL.RemoveAt(selLVL.IndexOf(picked));

        if (selLVL.Count < 1)
        {
            for (int i = 0; i < _NMlist.Count; i++) { selLVL.Add(i); }
        }

        return picked;
    }

    public void NigtmareCall(int hard)
    {
        if (LoadNightmareCor == null)
        {
            int nmlvl = SelectLVL();
            _Nightmare = _NMlist[nmlvl].Name;
            // Example: hard 0 with an entry Hard of 2 gives _HARD 2, and hard 3 gives 3.
            if (hard < _NMlist[nmlvl].Hard) { _HARD = _NMlist[nmlvl].Hard; }
            else { _HARD = hard; }

            LoadNightmareCor = StartCoroutine(LoadNightmare(_NMlist[nmlvl]));
        }
    }

    IEnumerator LoadNightmare(NMstruct nms)
    {
        if (_Player == null) { _Player = FindObjectOfType<Player>(); };
        if (_Player == null) { yield break; }

        RestartCount = nms.Restart;
        EndSleep = false;
        RestartSleep = false;

        _SceneSaver = GameObject.FindGameObjectWithTag("SceneSaver").transform;

        //hide
        GameObject[] objects = SceneManager.GetActiveScene().GetRootGameObjects();
        // The root objects are parented to SceneSaver, which is deactivated once the load starts,
        // so the current level disappears without being unloaded.
        foreach (var go in objects) { go.transform.SetParent(_SceneSaver); }

        var ao = SceneManager.LoadSceneAsync(nms.Name, LoadSceneMode.Additive);
        ao.allowSceneActivation = true;
        _SceneSaver.gameObject.SetActive(false);

        yield return new WaitUntil(() => ao.isDone);
        SceneManager.SetActiveScene(SceneManager.GetSceneByName(nms.Name));
        yield return new WaitForSeconds(1);

        //ждем победу
        while (true)
        {
            yield return new WaitUntil(() => EndSleep || RestartSleep);
            // Leaves the loop on ESC, or on ReSleep when at most one attempt is left; with Restart
            // 3, the third ReSleep ends the sleep, and EndWin then stays false unless ESC set it.
            if (!(RestartSleep && RestartCount > 1)) { break; }

            RestartCount--;

            ao = null;
            ao = SceneManager.UnloadSceneAsync(nms.Name);
            yield return new WaitUntil(() => ao.isDone);

            ao = SceneManager.LoadSceneAsync(nms.Name, LoadSceneMode.Additive);
            ao.allowSceneActivation = true;
            yield return new WaitUntil(() => ao.isDone);
            
            // The reloaded scene must be made active again, because new objects go into the active
            // scene.
            SceneManager.SetActiveScene(SceneManager.GetSceneByName(nms.Name));
            RestartSleep = false;
        }

        //UnLoad
        yield return new WaitForSeconds(5);

        ao = null;
        ao = SceneManager.UnloadSceneAsync(nms.Name);
        yield return new WaitUntil(() => ao.isDone);
        //get back
        foreach (var go in objects) { go.transform.SetParent(null); }
        _SceneSaver.gameObject.SetActive(true);

        yield return new WaitForSeconds(1);

        // Hard grows by one per win, up to 2; the change applies to the shared entry, so later
        // picks of it start harder.
        if(EndWin && nms.Hard < 2) {  nms.Hard++; }
        _Player.ExitSleepCall(EndWin);
        EndWin = false;
        // Clearing the handle last is what reopens NigtmareCall.
        LoadNightmareCor = null;
    }

    /// <summary>
    /// Only sets flags; the coroutine reacts on its next WaitUntil check.
    /// </summary>
    public void ESC(bool win) { EndWin = win; EndSleep = true; }
    public void ReSleep() { RestartSleep = true; }
}
