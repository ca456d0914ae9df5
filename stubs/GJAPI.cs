// Stand-in for Game Jolt's API client (GJAPI, GJAPIHelper) and the score and user server it talks
// to. Scores go into the table here and are printed; a user is verified when both name and token
// are given; answers come on a later frame, as a web request's would. With no hosting page here,
// asking it for the signed-in user answers an empty name and token.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GJAPI
{
    public static int GameId { get; private set; }
    public static string PrivateKey { get; private set; }

    internal static void Reset()
    {
        Scores.Table.Clear();
        Users.Reset();
    }

    public static void Init(int gameId, string privateKey)
    {
        GameId = gameId;
        PrivateKey = privateKey;
    }

    public static class Scores
    {
        /// <summary>Each score added: "user NAME SCORE" or "guest NAME SCORE".</summary>
        public static readonly List<string> Table = new List<string>();

        public static void Add(string score, uint sort) { Record("user " + Users.Verified, score); }
        public static void AddForGuest(string score, uint sort, string guestName) { Record("guest " + guestName, score); }

        static void Record(string who, string score)
        {
            Table.Add(who + " " + score);
            Console.WriteLine("Game Jolt: score " + score + " added for " + who);
        }
    }

    public static class Users
    {
        internal static string Verified;

        public static event Action<bool> VerifyCallback;

        internal static void Reset()
        {
            Verified = null;
            VerifyCallback = null;
        }

        public static void Verify(string name, string token)
        {
            bool ok = !string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(token);
            if (ok) Verified = name;
            Host.Later(() => VerifyCallback?.Invoke(ok));
        }
    }
}

public static class GJAPIHelper
{
    public static class Users
    {
        public static void GetFromWeb(Action<string, string> callback) { Host.Later(() => callback("", "")); }
    }
}
