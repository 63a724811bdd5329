/*
 * Turns objects arriving from the server into moves by a bot player and sends its moves back. GBot
 * hands objects addressed to Destination_App to the handler registered under their dID, and on
 * Application_Create builds a BotOkeyHandler for the new application. Each BotOkeyHandler maps
 * requests onto calls of its OkeyGame, which keeps the m_istaka and m_pieces arrays and reads and
 * advances the turn in the shared Options. When the game decides to draw or discard it raises an
 * event; BotOkeyHandler wraps it as an object, and GBot addresses it to the application and raises
 * OnObjectSend.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using GCSi.protocols;
using GCSi.protocols.applications;

namespace GBi
{
    class GBot
    {
        public delegate void ObjectSendHandler(object sender, ObjectIdentifier o);
        
        /// <summary>
        /// Keyed by the application's rID, which incoming objects name in their dID.
        /// </summary>
        private Dictionary<String, IObjectHandler> _applicationHandlers;
        private ClientIdentifier me;

        public GBot(ClientIdentifier m)
        {
            me = m;
            _applicationHandlers = new Dictionary<string, IObjectHandler>();
        }

        /// <summary>
        /// Routing by destination runs before the request switch, so one object can both reach an
        /// existing handler and go through the request cases.
        /// </summary>
        public void HandleObject(ObjectIdentifier oi)
        {
            switch (oi.Destination)
            {
                case "Destination_App":
                    if (_applicationHandlers.ContainsKey(oi.dID))
                        _applicationHandlers[oi.dID].HandleObject(oi);
                    break;
            }
            switch (oi.Request)
            {
                case "Application_Create":
                    ApplicationIdentifier ai = (ApplicationIdentifier)oi.Data;
                    BotOkeyHandler boh = new BotOkeyHandler(ai, me);
                    boh.OnObjectSend += new BotOkeyHandler.ObjectSendHandler(boh_OnObjectSend);
                    // Add throws for an rID already present, so a repeated Application_Create for
                    // the same application fails here.
                    _applicationHandlers.Add(ai.rID, boh);
                    break;
            }
        }

        /// <summary>
        /// Builds a fresh list on every read by casting each handler's GetInfo result.
        /// </summary>
        public List<ApplicationIdentifier> Applications
        {
            get
            {
                List<ApplicationIdentifier> apps = new List<ApplicationIdentifier>();
                foreach (KeyValuePair<String, IObjectHandler> entry in _applicationHandlers)
                    apps.Add((ApplicationIdentifier)entry.Value.GetInfo());
                return apps;
            }
        }

        void boh_OnObjectSend(object sender, ObjectIdentifier o)
        {
            // The sender is the BotOkeyHandler that raised the event; its rID is stamped as dID so
            // the object is addressed to that application.
            o.dID = ((ApplicationIdentifier)(sender as IObjectHandler).GetInfo()).rID;
            o.Destination = "Destination_App";
            NotifyObject(o);
        }

        private ObjectSendHandler objectSend;
        /// <summary>
        /// Add and remove are synchronized on this instance, so concurrent subscriptions don't
        /// overwrite each other.
        /// </summary>
        public event ObjectSendHandler OnObjectSend
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { objectSend += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { objectSend -= value; }
        }
        private void NotifyObject(ObjectIdentifier o)
        {
            if (objectSend != null) objectSend(this, o);
        }

    }

    class BotOkeyHandler:IObjectHandler
    {
        public delegate void ObjectSendHandler(object sender, ObjectIdentifier o);
        ClientIdentifier me;

        ApplicationIdentifier m_appinfo;
        OkeyGame m_game;

        public BotOkeyHandler(ApplicationIdentifier ai,ClientIdentifier me)
        {
            m_appinfo = ai;
            // ai.sub must hold an OkeyGameIdentifier, or the cast throws before any event is
            // wired.
            m_game = new OkeyGame((OkeyGameIdentifier)ai.sub,me);
            this.me = me;
            // The game's draw and discard decisions come back through these two events and leave
            // as Okey_Tas_Cek and Okey_Tas_At objects.
            m_game.OnLogicTasAt += new OkeyGame.TasOynaHandler(m_game_OnLogicTasAt);
            m_game.OnLogicTasCek += new OkeyGame.TasCekHandler(m_game_OnLogicTasCek);
        }

        void m_game_OnLogicTasCek(int where)
        {
            ObjectIdentifier o = new ObjectIdentifier("Okey_Tas_Cek", where);
            NotifyObject(o);
        }

        void m_game_OnLogicTasAt(OkeyTasIdentifier t)
        {
            ObjectIdentifier o = new ObjectIdentifier("Okey_Tas_At", t);
            NotifyObject(o);
        }

        public void HandleObject(ObjectIdentifier oi)
        {
            switch (oi.Request)
            {
                case "Okey_Game_Start":
                    m_game.GameStart((OkeyStartIdentifier)oi.Data);
                    break;
                case "Okey_Change_State":
                    m_game.PlayerUpdate((OkeyPlayerIdentifier)oi.Data);
                    break;
                case "Okey_Tas_At":
                    // The side passed here is not used as given, because PlayerTasAt overwrites it
                    // with the current TurnSide.
                    m_game.PlayerTasAt((OkeyTasIdentifier)oi.Data,-1);
                    break;
                case "Okey_Tas_Cek":
                    m_game.PlayerTasCek(0,-1);
                    break;
                case "Okey_TasCekInfo":
                    m_game.MeTasCek((OkeyTasIdentifier)oi.Data);
                    break;
                case "Okey_Bit":
                    m_game.PlayerBit();
                    break;
            }
        }

        public object GetInfo()
        {
            return m_appinfo;
        }

        private ObjectSendHandler objectSend;
        public event ObjectSendHandler OnObjectSend
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { objectSend += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { objectSend -= value; }
        }

        private void NotifyObject(ObjectIdentifier o)
        {
            if (objectSend != null) objectSend(this, o);
        }
    }

    class OkeyGame
    {
        public delegate void TasOynaHandler(OkeyTasIdentifier o);
        public delegate void TasCekHandler(int where);

        OkeyTasIdentifier[] m_istaka;
        OkeyTasIdentifier[] m_pieces;

        OkeyGameIdentifier m_game;

        /// <summary>
        /// Stays 0 when the player's rID matches no entry in Players.
        /// </summary>
        public int myside = 0;
        /// <summary>
        /// Index in m_istaka of the slot this bot last discarded from; IstakaTasAt empties that
        /// slot.
        /// </summary>
        int atidx = 0;
        public OkeyGame(OkeyGameIdentifier ogi,ClientIdentifier player)
        {
            m_game = ogi;
            foreach (OkeyPlayerIdentifier o in m_game.Players)
                if (o.ID == player.rID)
                    myside = o.Side;
        }

        public void GameStart(OkeyStartIdentifier osi)
        {
            m_istaka = osi.Istaka;
            m_pieces = osi.Pieces;
            // A deal, with no discards yet, is opened by the table's RoundTurn; a round resumed
            // after a leave keeps its turn.
            if (Array.FindIndex(m_pieces, 0, 4, delegate(OkeyTasIdentifier t) { return t.Color != 0; }) == -1)
                m_game.Options.TurnSide = m_game.Options.RoundTurn;
            // When this player moves first, the discard happens at once, with no draw before it;
            // a resumed rack with an empty slot draws first.
            if (IsTurn(myside))
            {
                if (Array.Exists(m_istaka, delegate(OkeyTasIdentifier t) { return t.Color == 0; }))
                {
                    if (tasCek != null) { tasCek(5); }
                }
                else
                    playlogic();
            }
        }

        public void PlayerTasCek(int where,int side)
        {
        }

        public void MeTasCek(OkeyTasIdentifier o)
        {
            if (IsTurn(myside))
            {
                
                // Slot 14 receives the drawn piece, and playlogic then discards from that same
                // slot.
                m_istaka[14] = o;
                playlogic();
            }
        }

        public void PlayerTasAt(OkeyTasIdentifier o,int side)
        {
            // The incoming side is replaced by whose turn it is, so the IsTurn check below always
            // holds and the piece is stored at the next side's index of m_pieces.
            side = m_game.Options.TurnSide;
            if (IsTurn(side))
            {
                m_pieces[GameFunctions.nextside(side)] = o;
            }
            // When it is this bot's turn, the discard was its own, so the slot at atidx is
            // emptied.
            if (IsTurn(myside))
            {
                IstakaTasAt();
            }
            // Advancing TurnSide before the check makes the draw event fire exactly when the turn
            // passes to this bot.
            nextplayer();
            if (IsTurn(myside))
            {
                if (tasCek != null) { tasCek(5); }
            }
        }

        public void PlayerBit()
        {
            // A round finishing moves RoundTurn on by one, as the table does; the next deal gives
            // it the turn.
            m_game.Options.RoundTurn = GameFunctions.nextside(m_game.Options.RoundTurn);
        }
        private void IstakaTasAt()
        {
            // Color 0 is the mark that GameStart treats as an empty slot.
            m_istaka[atidx].Color = 0;
        }
        private void nextplayer()
        {
            m_game.Options.TurnSide = GameFunctions.nextside(m_game.Options.TurnSide);
        }
        Random rg = new Random();
        private void playlogic()
        {
            // Blocks the thread that delivered the object for 500 to 999 ms, since Next excludes
            // its upper bound, before discarding.
            System.Threading.Thread.Sleep(rg.Next(500, 1000));
            if (tasAt != null)
            {
                // atidx is set only when a listener exists; with none, the earlier index stays.
                atidx = 14;
                tasAt(m_istaka[14]);
            }
         }

        private TasOynaHandler tasAt;
        public event TasOynaHandler OnLogicTasAt
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { tasAt += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { tasAt -= value; }
        }
        private TasCekHandler tasCek;
        public event TasCekHandler OnLogicTasCek
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { tasCek += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { tasCek -= value; }
        }
        public bool IsTurn(int side)
        {
            // The turn lives in the shared Options, which GameStart, nextplayer and PlayerBit
            // update.
            return m_game.Options.TurnSide == side;
        }

        internal void PlayerUpdate(OkeyPlayerIdentifier okeyPlayerIdentifier)
        {
            // Players is indexed by Side, so the update replaces the entry for that seat.
            m_game.Players[okeyPlayerIdentifier.Side] = okeyPlayerIdentifier;
        }
    }
}
