/*
 * Declares an internal callback type that reports a double progress value for an id and answers
 * through a bool callback.
 */
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Events;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.Nearby;
using System;
using UnityEngine;

namespace GooglePlayGames
{
    delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
