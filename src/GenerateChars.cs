/*
 * Spawns wandering characters on a timer, with a population cap that grows with the variety of
 * animal blocks on the field. DoIt runs first after 15 seconds and then every 11 seconds on each
 * GenerateChars instance. The list of living characters is static, so all instances share one cap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GenerateChars : MonoBehaviour {

    public Transform[] charsPrefs;

    int limit = 10;

    static List<Transform> charsList = new List<Transform>();


    // Use this for initialization
    void Start() {
        InvokeRepeating("DoIt", 15, 11);
    }

    // Update is called once per frame
    void Update() {

    }

    void DoIt() {

        bool bear = false;
        bool tiger = false;
        bool elk = false;
        bool wildHog = false;
        bool wolf = false;
        bool rhino = false;
        bool fox = false;
        bool hyens = false;

        foreach (CellParams cp in FindObjectsOfType<CellParams>()) {

            if (cp.type == GameField.blockTypes.bear) bear = true;
            if (cp.type == GameField.blockTypes.elk) elk = true;
            if (cp.type == GameField.blockTypes.fox) fox = true;
            if (cp.type == GameField.blockTypes.hyens) hyens = true;
            if (cp.type == GameField.blockTypes.rhino) rhino = true;
            if (cp.type == GameField.blockTypes.tiger) tiger = true;
            if (cp.type == GameField.blockTypes.wildHog) wildHog = true;
            if (cp.type == GameField.blockTypes.wolf) wolf = true;


        }



        // The cap is 3 plus one for each animal type present, whatever its count: two bears and a
        // wolf give 5. The same value is written out as loyalty.
        limit = 3;
        if (bear) limit++;
        if (elk) limit++;
        if (fox) limit++;
        if (hyens) limit++;
        if (rhino) limit++;
        if (tiger) limit++;
        if (wildHog) limit++;
        if (wolf) limit++;

        GameResources.inst.Loyalnost = limit;



        // Destroyed characters compare equal to null in Unity. Each removal steps i back so that
        // the element shifted into that slot is checked too.
        for (int i = 0; i < charsList.Count; i++) {
            if (charsList[i] == null) {
                charsList.RemoveAt(i);

                if (charsList.Count <= 0) break;

                i = i - 1;
            }
        }

        if (charsList.Count < limit) {
            // At most one character is added per call, from a random prefab. It is then moved to a
            // random spawner's position and destroyed after 100 seconds.
            charsList.Add(Instantiate(charsPrefs[UnityEngine.Random.Range(0, charsPrefs.Length)], transform.position, new Quaternion()));
            charsList[charsList.Count - 1].position = FindObjectsOfType<GenerateChars>()[UnityEngine.Random.Range(0, FindObjectsOfType<GenerateChars>().Length)].transform.position;
            Destroy(charsList[charsList.Count - 1].gameObject, 100f);
        }
    }
}
