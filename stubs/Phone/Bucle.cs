// Stand-in for the phone's UI thread: one loop with its own clock. Device.StartTimer,
// BeginInvokeOnMainThread, the animation ticker and the continuations after an await all run on
// it, in order, only when its clock is moved (by real time in the head, by hand in a test).
using System;
using System.Collections.Generic;
using System.Threading;

namespace Telefono
{
    public class Bucle
    {
        class Temporizador
        {
            public TimeSpan Vence;
            public TimeSpan Intervalo;
            public Func<bool> Accion;
            public long Orden;
        }

        readonly List<Temporizador> temporizadores = new List<Temporizador>();
        readonly Queue<Action> pendientes = new Queue<Action>();
        long orden;

        public TimeSpan Ahora { get; private set; }

        public void Invocar(Action accion)
        {
            lock (pendientes) pendientes.Enqueue(accion);
        }

        public void IniciarTemporizador(TimeSpan intervalo, Func<bool> accion)
        {
            if (intervalo < TimeSpan.FromMilliseconds(1)) intervalo = TimeSpan.FromMilliseconds(1);
            temporizadores.Add(new Temporizador { Vence = Ahora + intervalo, Intervalo = intervalo, Accion = accion, Orden = orden++ });
        }

        /// <summary>
        /// Runs what is pending, then every timer that falls due within the given time, each at
        /// its own moment, in order.
        /// </summary>
        public void Avanzar(TimeSpan tiempo)
        {
            TimeSpan fin = Ahora + tiempo;
            EjecutarPendientes();
            while (true)
            {
                Temporizador siguiente = null;
                foreach (Temporizador t in temporizadores)
                {
                    if (t.Vence <= fin && (siguiente == null || t.Vence < siguiente.Vence || (t.Vence == siguiente.Vence && t.Orden < siguiente.Orden)))
                        siguiente = t;
                }
                if (siguiente == null) break;
                temporizadores.Remove(siguiente);
                Ahora = siguiente.Vence;
                if (siguiente.Accion())
                    IniciarTemporizador(siguiente.Intervalo, siguiente.Accion);
                EjecutarPendientes();
            }
            Ahora = fin;
        }

        void EjecutarPendientes()
        {
            while (true)
            {
                Action accion;
                lock (pendientes)
                {
                    if (pendientes.Count == 0) return;
                    accion = pendientes.Dequeue();
                }
                accion();
            }
        }

        /// <summary>
        /// Posts the continuations after an await to the loop, as a phone's UI thread does.
        /// </summary>
        public class Contexto : SynchronizationContext
        {
            readonly Bucle bucle;

            public Contexto(Bucle bucle)
            {
                this.bucle = bucle;
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                bucle.Invocar(() => d(state));
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                d(state);
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }
        }
    }
}
