/*
 * Loads one AssetBundle through an ordered list of sources chosen by loadPathway, falling back to
 * the next source when one fails. Load starts the request for the current source, and the Request_
 * methods report its progress and outcome. Loaded collects the bundle, reads its table of contents
 * and raises eventLoaded. loadPathIndex selects both the current source and the entry in paths, so
 * paths[i] must suit the i-th source. Flush unloads the bundle and returns to Idle.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

[System.Serializable]
public class Bundle
{
    /// <summary>
    /// Indexed by (int)loadPathway. The first three enum values map to a single source; the first
    /// entry is a one-element array holding the default value, Resource. The rest map to ordered
    /// fallbacks; for example, RemoteStreamingResources tries Remote, then Resource, then
    /// Streaming.
    /// </summary>
    private static readonly List<LoadPathway[]> LOAD_PATHWAYS = new List<LoadPathway[]>()
    {
        new LoadPathway[1],
        new LoadPathway[] { LoadPathway.Streaming },
        new LoadPathway[] { LoadPathway.Remote },
        new LoadPathway[] { LoadPathway.Remote, LoadPathway.Resource },
        new LoadPathway[] { LoadPathway.Remote, LoadPathway.Resource, LoadPathway.Streaming },
        new LoadPathway[] { LoadPathway.Streaming, LoadPathway.Remote }
    };

    public enum LoadPathway
    {
        Resource,
        Streaming,
        Remote,
        RemoteResources,
        RemoteStreamingResources,
        StreamingRemote
    }

    public enum State
    {
        Idle, Loading, Loaded, Error
    }

    public string name;
    public string[] paths;
    public LoadPathway loadPathway;
    public BundleManager.Scope scope;
    public EventObjectData eventLoaded;
    public List<BundleAutoLoadItem> autoLoad;
    [HideInInspector]
    public AssetBundle bundle;
    [HideInInspector]
    public State state;
    [HideInInspector]
    public BundleTableOfContents tableOfContents;

    private WWW wwwRequest;
    private AssetBundleCreateRequest resourceRequest;

    /// <summary>
    /// Position in both the fallback list and paths; Request_Error raises it on failure.
    /// </summary>
    private int loadPathIndex;

    public void Flush()
    {
        if (bundle != null)
        {
            // Unload(true) also unloads assets already loaded from the bundle.
            bundle.Unload(true);
        }

        bundle = null;
        state = State.Idle;
    }

    protected void AutoLoad()
    {
        if (autoLoad != null)
        {
            // Only logs an error whenever an auto-load list is assigned; nothing is loaded.
            Debug.LogError("BUNDLING NOT AVAILIBLE IN UNITY 5");
        }
    }

    protected void GetTableOfContents()
    {
        if (bundle != null)
        {
            // The table of contents is taken only from the bundle's main asset.
            if (bundle.mainAsset is BundleTableOfContents)
            {
                tableOfContents = bundle.mainAsset as BundleTableOfContents;
            }
            else
            {
                Debug.LogWarning("TOC is not set to main asset");
            }
        }
        else
        {
            Debug.LogWarning("TOC bundle not valid");
        }
    }

    public void Load()
    {
        // Does nothing while a bundle is held or a load is in progress or has failed; only the
        // Idle state starts a request.
        if (bundle == null)
        {
            if (state == State.Idle)
            {
                state = State.Loading;

                switch (LOAD_PATHWAYS[(int)loadPathway][loadPathIndex])
                {
                    case LoadPathway.Resource:
                        string fileName = paths[loadPathIndex];
                        Debug.Log("Bundles: Loading from Resources (" + fileName + ")");

                        try
                        {
                            TextAsset txtAsset = Resources.Load(fileName) as TextAsset;
                            // Any failure here, including a missing or non-text resource, is
                            // caught and marks the bundle Error, so Request_Error moves on to the
                            // next source.
                            resourceRequest = AssetBundle.CreateFromMemory(txtAsset.bytes);
                        }
                        catch
                        {
                            Debug.Log("Load Error: " + fileName);
                            resourceRequest = null;
                            state = State.Error;
                        }
                        break;
                    case LoadPathway.Streaming:
                        fileName = Application.streamingAssetsPath + "/" + paths[loadPathIndex];
                        Debug.Log("Bundles: Loading from Streaming Assets (" + fileName + ")");

                        if (fileName.Contains("file://"))
                        {
                            Debug.Log("Bundles: Loading As Web Request");
                            wwwRequest = WWW.LoadFromCacheOrDownload(fileName, -1);
                        }
                        else if (File.Exists(fileName))
                        {
                            wwwRequest = null;
                            bundle = AssetBundle.CreateFromFile(fileName);

                            if (bundle == null)
                            {
                                state = State.Error;
                            }
                        }
                        else
                        {
                            Debug.Log("Load Error (File Not Found): " + fileName);
                            state = State.Error;
                        }
                        break;
                    case LoadPathway.Remote:
                        Debug.Log("Bundles: Loading from Remote");
                        wwwRequest = WWW.LoadFromCacheOrDownload(paths[loadPathIndex], -1);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Collects the result of the request Load started for the current source, so it must follow
    /// Load. The bundle stays null if a WWW request reported an error.
    /// </summary>
    public void Loaded()
    {
        state = State.Loaded;

        switch (LOAD_PATHWAYS[(int)loadPathway][loadPathIndex])
        {
            case LoadPathway.Resource:
                bundle = resourceRequest.assetBundle;
                break;
            case LoadPathway.Streaming:
                if (wwwRequest != null && wwwRequest.error == null)
                {
                    bundle = wwwRequest.assetBundle;
                    wwwRequest.Dispose();
                }
                break;
            case LoadPathway.Remote:
                if (wwwRequest.error == null)
                {
                    bundle = wwwRequest.assetBundle;
                }

                wwwRequest.Dispose();
                break;
        }

        // Requests are released so the next Load starts clean.
        wwwRequest = null;
        resourceRequest = null;

        GetTableOfContents();
        AutoLoad();

        eventLoaded.Call();
    }

    /// <summary>
    /// Reports false once the bundle is in Error, and true straight away for a synchronous
    /// streaming load. A WWW request with an error never counts as done, which leaves the failure
    /// to Request_Error.
    /// </summary>
    public bool Request_IsDone()
    {
        bool done = false;

        if (state != State.Error)
        {
            switch (LOAD_PATHWAYS[(int)loadPathway][loadPathIndex])
            {
                case LoadPathway.Resource:
                    done = resourceRequest.isDone;
                    break;
                case LoadPathway.Streaming:
                    if (wwwRequest != null)
                    {
                        done = wwwRequest.isDone && wwwRequest.error == null;
                    }
                    else
                    {
                        done = true;
                    }
                    break;
                case LoadPathway.Remote:
                    done = wwwRequest.isDone && wwwRequest.error == null;
                    break;
            }
        }

        return done;
    }

    public float Request_Progress()
    {
        float progress = 0;

        switch (LOAD_PATHWAYS[(int)loadPathway][loadPathIndex])
        {
            case LoadPathway.Resource:
                progress = resourceRequest.progress;
                break;
            case LoadPathway.Streaming:
                if (wwwRequest != null)
                {
                    progress = wwwRequest.progress;
                }
                else
                {
                    progress = 1;
                }
                break;
            case LoadPathway.Remote:
                progress = wwwRequest.progress;
                break;
        }

        return progress;
    }

    /// <summary>
    /// Besides reporting, this advances the fallback. On error it moves to the next source, calls
    /// Load again and returns false so polling continues. Only when the last source fails does it
    /// return true, leaving the index on that last source and the state at Error. Example:
    /// RemoteResources failing on Remote retries with Resource and paths[1].
    /// </summary>
    public bool Request_Error()
    {
        bool error = false;

        switch (LOAD_PATHWAYS[(int)loadPathway][loadPathIndex])
        {
            case LoadPathway.Resource:
                error = state == State.Error;
                break;
            case LoadPathway.Streaming:
                if (wwwRequest != null)
                {
                    error = wwwRequest.error != null;
                }
                else
                {
                    error = state == State.Error;
                }
                break;
            case LoadPathway.Remote:
                error = wwwRequest.error != null;
                break;
        }

        if (error == true)
        {
            state = State.Error;

            loadPathIndex += 1;

            if (loadPathIndex >= LOAD_PATHWAYS[(int)loadPathway].Length)
            {
                loadPathIndex -= 1;

                Debug.LogWarning("Bundle Failed to load on all paths: " + name);
            }
            else
            {
                state = State.Idle;
                Load();
                error = false;
            }
        }

        return error;
    }
}
