// Stands in for the YouMe IM SDK's API (YIMEngine.IMAPI); the SDK's enums that the project keeps stay
// in src/YIMEngine, so chat types are passed here as their numbers (1 private, 2 room) and results as
// ints (0 success). The IM service runs in this process and, through the relay (ImRelay.cs), in the
// other players on this machine: a room message goes to every member of the room, the sender too; a
// private message goes to its receiver where that user is the one signed in. Each answer reaches the
// listeners on the next frame. There is no microphone: a recording is a silent WAV file as long as the
// key was held.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using YouMe;

namespace YIMEngine
{
    /// <summary>A message as the IM service hands it to the receiver.</summary>
    public sealed class IMMessage
    {
        public ulong MessageID;
        public int ChatType;
        /// <summary>The room for a room message, the receiving user for a private one.</summary>
        public string ReceiverID;
        public string Text;
        public bool IsAudio;
        public string AudioPath;
        public int AudioTime;
        /// <summary>The text the sender attached to a voice message.</summary>
        public string ExtraParam;
    }

    public sealed class IMAPI
    {
        public const int ChatPrivate = 1;
        public const int ChatRoom = 2;

        public const int Success = 0;
        public const int NotLogin = 1;
        public const int ParamInvalid = 2;
        public const int NotInRoom = 3;
        public const int NotRecording = 4;
        public const int FileNotFound = 5;

        private static readonly IMAPI instance = new IMAPI();

        /// <summary>requestID, result, the message as sent.</summary>
        public event Action<ulong, int, IMMessage> OnSendAudioMessageStatus;
        public event Action<IMMessage> OnRecvMessage;

        private string user;
        private readonly HashSet<string> rooms = new HashSet<string>();
        // Message ids are the service's: unique among the players on this machine.
        private ulong lastID = (ulong)Environment.ProcessId << 32;
        private IMMessage recording;
        private Stopwatch recordClock;

        private IMAPI()
        {
            ImRelay.Received = message => SdkPump.Answer(delegate { Deliver(message); });
        }

        public static IMAPI Instance()
        {
            return instance;
        }

        public int Login(string userID, string password)
        {
            if (string.IsNullOrEmpty(userID))
                return ParamInvalid;
            user = userID;
            SdkPump.Ready();
            ImRelay.Reach();
            return Success;
        }

        public int Logout()
        {
            if (user == null)
                return NotLogin;
            user = null;
            rooms.Clear();
            return Success;
        }

        public int JoinChatRoom(string roomID)
        {
            if (user == null)
                return NotLogin;
            if (string.IsNullOrEmpty(roomID))
                return ParamInvalid;
            rooms.Add(roomID);
            return Success;
        }

        public int LeaveChatRoom(string roomID)
        {
            if (user == null)
                return NotLogin;
            if (!rooms.Remove(roomID))
                return NotInRoom;
            return Success;
        }

        public int SendTextMessage(string receiverID, int chatType, string text, ref ulong requestID)
        {
            IMMessage message = new IMMessage { ChatType = chatType, ReceiverID = receiverID, Text = text };
            int result = Check(message);
            if (result != Success)
                return result;
            requestID = message.MessageID;
            Deliver(message);
            ImRelay.Send(message);
            return Success;
        }

        /// <summary>Starts a voice message to a user or room; StopAndSendAudioMessage ends and sends it.</summary>
        public int StartRecordAudioMessage(string receiverID, int chatType, ref ulong requestID)
        {
            IMMessage message = new IMMessage { ChatType = chatType, ReceiverID = receiverID, IsAudio = true };
            int result = Check(message);
            if (result != Success)
                return result;
            requestID = message.MessageID;
            recording = message;
            recordClock = Stopwatch.StartNew();
            return Success;
        }

        public int StopAndSendAudioMessage(string extraParam)
        {
            if (recording == null)
                return NotRecording;
            IMMessage message = recording;
            recording = null;
            message.ExtraParam = extraParam;
            message.AudioTime = Math.Max(1, (int)Math.Ceiling(recordClock.Elapsed.TotalSeconds));
            message.AudioPath = WriteSilence(message.MessageID, message.AudioTime);
            SdkPump.Answer(delegate { if (OnSendAudioMessageStatus != null) OnSendAudioMessageStatus(message.MessageID, Success, message); });
            Deliver(message);
            ImRelay.Send(message);
            return Success;
        }

        public int CancleAudioMessage()
        {
            if (recording == null)
                return NotRecording;
            recording = null;
            return Success;
        }

        /// <summary>Plays a received voice file: there is no sound out.</summary>
        public int StartPlayAudio(string path)
        {
            if (!File.Exists(path))
                return FileNotFound;
            return Success;
        }

        private int Check(IMMessage message)
        {
            if (user == null)
                return NotLogin;
            if (string.IsNullOrEmpty(message.ReceiverID) || (message.ChatType != ChatPrivate && message.ChatType != ChatRoom))
                return ParamInvalid;
            if (message.ChatType == ChatRoom && !rooms.Contains(message.ReceiverID))
                return NotInRoom;
            message.MessageID = ++lastID;
            return Success;
        }

        private void Deliver(IMMessage message)
        {
            bool reaches = message.ChatType == ChatRoom ? rooms.Contains(message.ReceiverID) : message.ReceiverID == user;
            if (reaches)
                SdkPump.Answer(delegate { if (OnRecvMessage != null) OnRecvMessage(message); });
        }

        /// <summary>A 16-bit mono 8 kHz WAV file of silence.</summary>
        private static string WriteSilence(ulong id, int seconds)
        {
            string dir = Path.Combine(Path.GetTempPath(), "yim");
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, id + ".wav");
            int dataSize = seconds * 8000 * 2;
            using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
            {
                writer.Write("RIFF".ToCharArray());
                writer.Write(36 + dataSize);
                writer.Write("WAVEfmt ".ToCharArray());
                writer.Write(16);
                writer.Write((short)1);
                writer.Write((short)1);
                writer.Write(8000);
                writer.Write(16000);
                writer.Write((short)2);
                writer.Write((short)16);
                writer.Write("data".ToCharArray());
                writer.Write(dataSize);
                writer.Write(new byte[dataSize]);
            }
            return path;
        }
    }
}
