/*
 * Saves and restores a scene as one JSON object. It holds the entities under
 * VRMT_Entity.entityContainer, with their transforms and any VRMT_SubEntity positions, and the
 * span points under the span point container, with their next/prev links. Save builds this object
 * with CreateSaveString, writes it where saveLoadDataSource points (PlayerPrefs under "scene", or
 * the file at VRMT_Config.SceneToLoad) and then marks AllChangesSaved. LoadScene reads from that
 * same source and hands the result to LoadFromJSON. LoadFromJSON reads format version 2 itself and
 * passes data with no formatVersion field to the version-1 reader. Span points are rebuilt in two
 * passes, creating and indexing every point before any link is resolved, so a link may name a
 * point listed later.
 */
using System;
using System.IO;
using UnityEngine;

public class VRMT_EntitySaveLoad {
    /// <summary>
    /// Written into every save as formatVersion; LoadFromJSON reads the nested layout only when the
    /// stored number equals this, and stops with an error on any other number.
    /// </summary>
    public const int SaveFormatVersion = 2;

    /// <summary>
    /// Chooses where both Save and LoadScene read and write; nothing in this class assigns it
    /// again, so both use the file at VRMT_Config.SceneToLoad.
    /// </summary>
    private static DataSource saveLoadDataSource = DataSource.LocalFile;

    private static bool allChangesSaved;

    /// <summary>
    /// Filled by LoadFromJSON, mapping each saved spanPointId to its newly created instance; the
    /// second span-point pass resolves next and prev ids through it.
    /// </summary>
    private static System.Collections.Generic.Dictionary<int, VRMT_SpanPointEntity> SpanPointsById;

    /// <summary>
    /// Set false while LoadFromJSON creates objects and true when it ends, including after an
    /// unsupported version; null load data returns before touching it, so it keeps its previous
    /// value then.
    /// </summary>
    public static bool LoadDone { get; private set; }

    public static bool AllChangesSaved {
        get { return allChangesSaved; }
        set {
            allChangesSaved = value;
            // Runs on every set, even when the value is unchanged.
            VRMT_UIController.UpdatedSceneSaved();
        }
    }

    public static void Save() {
        if (saveLoadDataSource == DataSource.PlayerPrefs) {
            PlayerPrefs.SetString("scene", CreateSaveString().Print());
        } else if (saveLoadDataSource == DataSource.LocalFile) {
            SaveLocalFile();
        } else {
            VRMT_WorldConsole.Log("Save/Load data source not supported!");
        }
        // Set even when the source is unsupported and nothing was written; not reached if
        // SaveLocalFile throws.
        AllChangesSaved = true;
    }

    /// <summary>
    /// The returned object carries formatVersion, activeArtpack, entities and spanPoints, the
    /// fields LoadFromJSON checks for.
    /// </summary>
    public static JSONObject CreateSaveString() {
        // Entities are appended with Add, without keys, and the loader reads them back through
        // .list in the same order.
        JSONObject saveString = new JSONObject(JSONObject.Type.OBJECT);

        if (VRMT_Entity.entityContainer != null) {
            // Iterating a Transform visits its direct children only, so each top-level child of
            // the container becomes one saved entity.
            foreach (Transform tr in VRMT_Entity.entityContainer) {
                JSONObject wholeObj = new JSONObject(JSONObject.Type.OBJECT);

                // The loader passes this index to VRMT_Entity.Create to spawn the same prop again.
                wholeObj.AddField("propIdx", tr.GetComponent<VRMT_Entity>().originalArtpackPropIdx);
                JSONObject pos = new JSONObject(JSONObject.Type.OBJECT);
                pos.AddField("x", tr.position.x);
                pos.AddField("y", tr.position.y);
                pos.AddField("z", tr.position.z);
                wholeObj.AddField("position", pos);
                JSONObject rot = new JSONObject(JSONObject.Type.OBJECT);
                // Rotation is stored as the four quaternion components rather than Euler angles,
                // and the loader rebuilds the quaternion from them unchanged.
                rot.AddField("x", tr.rotation.x);
                rot.AddField("y", tr.rotation.y);
                rot.AddField("z", tr.rotation.z);
                rot.AddField("w", tr.rotation.w);
                wholeObj.AddField("rotation", rot);
                JSONObject scale = new JSONObject(JSONObject.Type.OBJECT);
                // Scale is the local scale, and the loader assigns it back to localScale, while
                // position and rotation are world values.
                scale.AddField("x", tr.localScale.x);
                scale.AddField("y", tr.localScale.y);
                scale.AddField("z", tr.localScale.z);
                wholeObj.AddField("scale", scale);

                //Sub-Entities, if there are any in the prefab
                VRMT_SubEntity[] subs = tr.gameObject.GetComponentsInChildren<VRMT_SubEntity>();
                // GetComponentsInChildren also searches the entity's own GameObject; the
                // subEntities field is written only when at least one exists, and the loader
                // treats it as optional.
                if (subs.Length > 0) {
                    JSONObject subsJson = new JSONObject(JSONObject.Type.OBJECT);
                    foreach (VRMT_SubEntity sub in subs) {
                        JSONObject subData = new JSONObject(JSONObject.Type.OBJECT);
                        // On load this string is matched against the spawned prefab's
                        // sub-entities; if two pieces share an id, both receive the saved
                        // position.
                        subData.AddField("id", sub.id);

                        JSONObject subPos = new JSONObject(JSONObject.Type.OBJECT);
                        // Only the world position of a sub-entity is saved; its rotation and scale
                        // come from the prefab on load.
                        Vector3 subPosVector3 = sub.transform.position;
                        subPos.AddField("x", subPosVector3.x);
                        subPos.AddField("y", subPosVector3.y);
                        subPos.AddField("z", subPosVector3.z);
                        subData.AddField("position", subPos);
                        subsJson.Add(subData);
                    }
                    wholeObj.AddField("subEntities", subsJson); //Sub-Entities to the whole object
                }

                saveString.Add(wholeObj); //SaveString array contains all the objects
            }
        }

        // Span points are listed separately from entities, and each refers to its neighbours by id
        // rather than by object.
        JSONObject json_spanPoints = new JSONObject(JSONObject.Type.OBJECT);
        if(VRMT_SpanPointEntity.SpanPointContainer!=null){
            foreach (Transform tr in VRMT_SpanPointEntity.SpanPointContainer) {
                VRMT_SpanPointEntity ent = tr.GetComponent<VRMT_SpanPointEntity>();
                // Children without a VRMT_SpanPointEntity are logged and left out of the save.
                if(ent) {
                    JSONObject spPt = new JSONObject(JSONObject.Type.OBJECT);

                    spPt.AddField("spanPointId", ent.id);

                    JSONObject pos = new JSONObject(JSONObject.Type.OBJECT);
                    pos.AddField("x", tr.position.x);
                    pos.AddField("y", tr.position.y);
                    pos.AddField("z", tr.position.z);
                    spPt.AddField("position", pos);

                    // next and prev are written only when set, so the end points of a chain lack
                    // one of them; the loader checks HasField before linking.
                    if (ent.next || ent.prev) {
                        if (ent.next) {
                            spPt.AddField("next", ent.next.id);
                        }
                        if (ent.prev) {
                            spPt.AddField("prev", ent.prev.id);
                        }
                    }

                    json_spanPoints.Add(spPt);
                } else{
                    Debug.LogError("Things that aren't span point entities are in the span point container! ABORT!", tr);
                }

                
            }//end foreach

        }

        JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
        // The presence of this field marks the nested layout; data without it goes to
        // LoadFromJSON_Version1.
        json.AddField("formatVersion", SaveFormatVersion);
        // Checked for on load but not read back; spans are rebuilt with VRMT_Artpack.ActiveArtpack
        // as it is at load time.
        json.AddField("activeArtpack", VRMT_Artpack.ActiveArtpackIdx);
        json.AddField("entities", saveString);
        json.AddField("spanPoints", json_spanPoints);

        return json;
    }

    private static void SaveLocalFile() {
        // Both branches overwrite the file; a missing directory makes this throw, as nothing here
        // catches it. The save data is built first, so a failure there leaves the old file whole.
        JSONObject json = CreateSaveString();
        StreamWriter writer;
        if (File.Exists(VRMT_Config.SceneToLoad))
            writer = new StreamWriter(VRMT_Config.SceneToLoad);
        else
            writer = File.CreateText(VRMT_Config.SceneToLoad);

        // Print turns the object into JSON text, written with a trailing newline.
        writer.WriteLine(json.Print());
        writer.Close();

        VRMT_WorldConsole.Log(string.Format("Saved to {0}", VRMT_Config.SceneToLoad));
    }

    /// <summary>
    /// Reads from the same source Save writes to; each reader returns JSONObject.nullJO on failure,
    /// which LoadFromJSON detects and reports.
    /// </summary>
    public static void LoadScene(string sceneName = "") {
        //Get the JSON string:
        JSONObject loadJson;
        if (saveLoadDataSource == DataSource.PlayerPrefs) {
            loadJson = GetLoadStringFromPlayerPrefs();
        }else if (saveLoadDataSource == DataSource.LocalFile) {
            loadJson = GetLoadStringFromLocalFile();
        }else{
            VRMT_WorldConsole.Log("Save/Load data source not supported!");
            return;
        }

        LoadFromJSON(loadJson);
    }

    public static void LoadFromJSON(JSONObject loadJson) {
        // Catches the ways a failed read or parse shows up: the shared null object from the
        // readers, a value that prints as null, or one with no child list.
        if(loadJson == JSONObject.nullJO || loadJson.ToString() == "null" || loadJson.list == null) {
            VRMT_WorldConsole.Log("Load data is null!");
            return;
        }

        // Cleared before any object is created, so code polling LoadDone waits for the whole load.
        LoadDone = false;
        
        if (loadJson.HasField("formatVersion")) {
            // The version is stored as a JSON number and cast to int, so 2.0 matches, and 2.5
            // truncates to 2 and is read as version 2.
            if ((int) loadJson.GetField("formatVersion").n == SaveFormatVersion) {
                // Only these two fields are required; without them nothing is created, but the
                // method still reaches its end and sets LoadDone.
                if (loadJson.HasFields(new[] {"activeArtpack", "entities"})) {

                    foreach (JSONObject objJson in loadJson.GetField("entities").list) {
                        // Each entity is checked on its own, so one with missing fields is logged
                        // and skipped while the rest still load.
                        if (objJson.HasFields(new[] {"propIdx", "position", "rotation", "scale"})) {
                            JSONObject jsonPos = objJson.GetField("position");
                            JSONObject jsonRot = objJson.GetField("rotation");
                            JSONObject jsonScale = objJson.GetField("scale");

                            if (jsonPos.HasFields(new[] {"x", "y", "z"}) && jsonRot.HasFields(new[] {"x", "y", "z", "w"}) && jsonScale.HasFields(new[] {"x", "y", "z"})) {
                                // Spawns the prop by index at the saved world position and
                                // rotation; the saved scale is applied to the returned transform
                                // afterwards.
                                Transform spawnOjb = VRMT_Entity.Create((int) objJson.GetField("propIdx").n,
                                    new Vector3(jsonPos.GetField("x").n, jsonPos.GetField("y").n, jsonPos.GetField("z").n),
                                    new Quaternion(jsonRot.GetField("x").n, jsonRot.GetField("y").n, jsonRot.GetField("z").n, jsonRot.GetField("w").n));

                                spawnOjb.localScale = new Vector3(jsonScale.GetField("x").n, jsonScale.GetField("y").n, jsonScale.GetField("z").n);

                                if (objJson.HasField("subEntities")) {
                                    JSONObject subArrayJson = objJson.GetField("subEntities");
                                    foreach (JSONObject subJson in subArrayJson.list) {
                                        if (subJson.HasFields(new[] {"id", "position"})) {
                                            // The spawned object's sub-entities are searched again
                                            // for every saved entry, and each one whose id equals
                                            // the saved string gets the saved position; saved ids
                                            // with no match are ignored.
                                            VRMT_SubEntity[] subs = spawnOjb.gameObject.GetComponentsInChildren<VRMT_SubEntity>();
                                            foreach (VRMT_SubEntity subE in subs) {
                                                if (subE.id == subJson.GetField("id").str) {
                                                    JSONObject subPosJson = subJson.GetField("position");
                                                    if (subPosJson.HasFields(new[] {"x", "y", "z"})) {
                                                        subE.transform.position = new Vector3(subPosJson.GetField("x").n, subPosJson.GetField("y").n, subPosJson.GetField("z").n);
                                                    }
                                                }
                                            }
                                        }
                                    }   //end foreach subarray
                                }
                            } else {
                                VRMT_WorldConsole.LogError("Some data missing on pos/rot/scale json for an entity. Not loading this object.");
                            }
                        } else {
                            VRMT_WorldConsole.LogError("LoadFromJSON.loadJson.objJson is missing some fields. Not loading this object.");
                        } //some json data is missing for the entity - not loading it

                    } //end foreach

                    // Span Points
                    GameObject prefab = VRMT_GameController.me.staticStuff.spanPointPrefab;
                    // Replaced on each load. Saved ids are reused as is; VRMT_SpanPointEntity.Start
                    // advances maxId past them.
                    SpanPointsById = new System.Collections.Generic.Dictionary<int, VRMT_SpanPointEntity>();

                    // First pass: create, place and parent every point and record it by id, so
                    // that links can be resolved in any order afterwards.
                    foreach (JSONObject spanPointJson in loadJson.GetField("spanPoints").list) {
                        JSONObject jsonPos = spanPointJson.GetField("position");

                        GameObject spanInst = UnityEngine.Object.Instantiate(prefab) as GameObject;
                        VRMT_SpanPointEntity spanPoint = spanInst.GetComponent<VRMT_SpanPointEntity>();
                        spanPoint.transform.position = new Vector3(jsonPos.GetField("x").n, jsonPos.GetField("y").n, jsonPos.GetField("z").n);
                        spanPoint.transform.parent = VRMT_SpanPointEntity.SpanPointContainer;

                        int id = (int) spanPointJson.GetField("spanPointId").n;
                        spanPoint.id = id;
                        // Assigning through the indexer means a duplicate id replaces the earlier
                        // point in the map, though both objects stay in the scene.
                        SpanPointsById[id] = spanPoint;

                        spanPoint.gameObject.layer = VRMT_Layers.SpanPointEntityNum;
                    }

                    // Second pass: every point now exists in SpanPointsById, so next and prev may
                    // name points listed later in the file.
                    foreach (JSONObject spanPointJson in loadJson.GetField("spanPoints").list) {
                        VRMT_SpanPointEntity thisPoint = SpanPointsById[(int) spanPointJson.GetField("spanPointId").n];
                        if (spanPointJson.HasField("next")) {
                            int nextId = (int) spanPointJson.GetField("next").n;
                            if (SpanPointsById.ContainsKey(nextId)) {
                                thisPoint.next = SpanPointsById[nextId];
                                // Only the point that holds the next link builds the span, using
                                // the wall piece of the artpack active now; SetupSpan must come
                                // first, because UpdateSpan does nothing until a point is set up.
                                thisPoint.SetupSpan(VRMT_Artpack.ActiveArtpack.wallPiece);
                                thisPoint.UpdateSpan();
                                // WholeSpanColliderTrans exists only after SetupSpan, which is why
                                // this line follows it.
                                thisPoint.WholeSpanColliderTrans.gameObject.layer = VRMT_Layers.SpanNum;
                            } else {
                                Debug.LogError("SpanPointsById missing key " + nextId);
                            }
                        }
                        if (spanPointJson.HasField("prev")) {
                            int prevId = (int)spanPointJson.GetField("prev").n;
                            if (SpanPointsById.ContainsKey(prevId)) {
                                // prev only records the back link and builds nothing, since the
                                // earlier point builds the span from its own next.
                                thisPoint.prev = SpanPointsById[prevId];
                            } else {
                                Debug.LogError("SpanPointsById missing key " + prevId);
                            }
                                
                        }
                    }

                } else {
                    VRMT_WorldConsole.LogError("Save file is missing active artpack and/or entity listing! Not loading this scene!");
                }
            } else {
                // LoadDone is set and the method returns here, skipping the finished message.
                VRMT_WorldConsole.LogError("Unsupported file format version number.");
                LoadDone = true;
                return;
            }
        }else { //Version one compatibility mode since <formatVersion> can't be read
            // Data without formatVersion is treated as a flat list of entities; LoadDone and the
            // finished message then follow as for version 2.
            LoadFromJSON_Version1(loadJson);
        }

        LoadDone = true;
        VRMT_WorldConsole.Log("Finished loading " + VRMT_Config.SceneToLoad);
    }

    /// <summary>
    /// Each top-level element is one entity, with keys named like position.x instead of nested
    /// objects; this layout has no sub-entities and no span points.
    /// </summary>
    private static void LoadFromJSON_Version1(JSONObject loadJson) {
        foreach (JSONObject objJson in loadJson.list) {
            if (objJson.HasFields(new[] {"propIdx", "position.x", "position.y", "position.z", "rotation.x", "rotation.y",
                "rotation.z", "rotation.w", "scale.x", "scale.y", "scale.z"})) {
                Transform spawnOjb = VRMT_Entity.Create((int) objJson.GetField("propIdx").n,
                    new Vector3(objJson.GetField("position.x").n, objJson.GetField("position.y").n, objJson.GetField("position.z").n),
                    new Quaternion(objJson.GetField("rotation.x").n, objJson.GetField("rotation.y").n, objJson.GetField("rotation.z").n,
                        objJson.GetField("rotation.w").n));

                spawnOjb.localScale = new Vector3(objJson.GetField("scale.x").n, objJson.GetField("scale.y").n, objJson.GetField("scale.z").n);
            } else {
                // Skipped entities are logged as warnings here, but as errors in the version-2
                // reader.
                Debug.LogWarning("LoadFromJSON.loadJson.objJson is missing some fields. Not loading this object.");
            } //some json data is missing for the entity - not loading it

        } //end foreach
    }

    /// <summary>
    /// Returns JSONObject.nullJO when the key is absent or parsing yields the null object, and
    /// LoadFromJSON then stops.
    /// </summary>
    private static JSONObject GetLoadStringFromPlayerPrefs() {
        if (!PlayerPrefs.HasKey("scene")) {
            VRMT_WorldConsole.Log("No scene entry in playerprefs to load the scene from!");
            return JSONObject.nullJO;
        }
        JSONObject json = new JSONObject(PlayerPrefs.GetString("scene"));

        if (json == JSONObject.nullJO) {
            VRMT_WorldConsole.Log("No save file to load!");
            return JSONObject.nullJO;
        }
        return json;
    }
    /// <summary>
    /// Any exception while opening, reading or parsing the file, such as a missing file, is caught,
    /// logged and turned into JSONObject.nullJO.
    /// </summary>
    private static JSONObject GetLoadStringFromLocalFile() {
        try {
            using (var sr = new StreamReader(VRMT_Config.SceneToLoad)) {

                return new JSONObject(sr.ReadToEnd());
            }
        } catch (Exception e) {
            Debug.LogError("File problem: " + e);
        }
        return JSONObject.nullJO;
    }
}
