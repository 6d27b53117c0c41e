/*
 * Defines serializable records for client reports. A log record holds a list of client log lines
 * and a capacity field. A system record lists the OS, processor, device type, memory, graphics and
 * microphones. A game record gives the map, the mode, the length and each player's entry.
 */
using System;
using System.Collections.Generic;
using Objects;
using UnityEngine;

namespace ClawMachine
{
    [Serializable]
    public partial class GameLogs
    {
        short MAX_LOGS;

        public List<string> clientLogs;

        public GameLogs(long _timestamp)
        {
        }

        public GameLogs(GameLogs logs)
        {
        }

        public void AddLog(string log)
        {
        }

        public bool IsValid()
        {
            return false;
        }

        public byte[] GetLogFileInBytes() => null;
    }

    [Serializable]
    public partial class ReportSystemInfo
    {
        public string os;
        public string processor;
        public string deviceType;
        public int memory;
        public string graphics;
        public int graphicsMemory;
        public string[] microphones;
    }

    /// <summary>
    /// Describes the game that a report concerns; gameLength is stored as a string, not as a
    /// number.
    /// </summary>
    [Serializable]
    public class ReportGameData
    {
        public string map;
        public string gameMode;
        public string gameLength;
        public List<ReportPlayerData> playerData;
        
        public ReportGameData()
        {
        }

        public ReportGameData(string _map, string _gameMode, string _gameLength, List<ReportPlayerData> _playerData)
        {
        }
    }

    /// <summary>
    /// Each entry in ReportGameData.playerData pairs a player's uid with a role string.
    /// </summary>
    [Serializable]
    public class ReportPlayerData
    {
        public string uid;
        public string role;

        public ReportPlayerData()
        {
        }
        
        public ReportPlayerData(string _uid, string _role)
        {
        }
    }
}
