/*
 * Counts down a given number of seconds on two repeating device timers, one firing each second and
 * one each tenth of a second. The one-second tick moves a progress bar, sends warnings at fixed
 * remaining counts and resizes two grid labels. When the count is reached, it stops both timers
 * and calls the completion delegate. The tenths count only grows and is read through its getter.
 */
using System;
using Xamarin.Forms;

namespace XFappPrueba
{
    public class Segundero

    {
        DeviceTimer devTimSegunderoRes;
        DeviceTimer devTimDecimeroRes;

        int Segundos = 30;
        int SegsTranscurridos;
        int DecsTranscurridas;
        public delegate void Delegado();
        public delegate void DelegadoAviso(int s);
        Delegado FuncionAInvocar;
        DelegadoAviso AvisoTiempo;
        ProgressBar BarraProgreso;
        Label PrgBar1Label;
        Label PrgBar2Label;

        public Segundero(Delegado delegado, DelegadoAviso delegadoAv, ProgressBar progressBar,
                                              Label prgBar1Label,
                                              Label prgBar2Label,
                                              int segs)
        {
            BarraProgreso = progressBar;
            FuncionAInvocar += delegado;
            AvisoTiempo += delegadoAv;

            Segundos = segs;
            SegsTranscurridos = 0;
            DecsTranscurridas = 0;

            PrgBar1Label = prgBar1Label;
            PrgBar2Label = prgBar2Label;


            devTimSegunderoRes = new DeviceTimer(unSegundo, TimeSpan.FromSeconds(1), true, true);
            // Stop halts both timers, and neither count is ever reset.
            devTimDecimeroRes = new DeviceTimer(unaDecima, TimeSpan.FromMilliseconds(100), true, true);


        }
        void unaDecima()
        {
            DecsTranscurridas++;
        }
        void unSegundo()
        {

            // The remaining count is taken before the increment. With 30 seconds, the first tick
            // sees 30 and sets progress to 1/30. The end branch runs on the tick where the
            // remaining count is 1.
            int restantes = Segundos - SegsTranscurridos;

            SegsTranscurridos++;

            if (BarraProgreso != null)
                BarraProgreso.Progress = 1.0 * SegsTranscurridos / Segundos;
            if (SegsTranscurridos >= Segundos)
            {
                devTimSegunderoRes.Stop();
                devTimDecimeroRes.Stop();
                FuncionAInvocar();

                PrgBar1Label.IsVisible = false;
                PrgBar2Label.IsVisible = false;
                return;
            }
            // The end branch returns first, so the remaining count here is at least 2 and both
            // warnings, at 6 and at 3, can be reached.
            if (restantes == 6) AvisoTiempo(6);
            if (restantes == 3) AvisoTiempo(3);

            if (restantes > 8) PrgBar2Label.IsVisible = false;
            if (restantes >= 24)
            {
                PrgBar1Label.IsVisible = false;
                return;
            }
            PrgBar1Label.IsVisible = true;
            PrgBar1Label.BackgroundColor = Color.Green;
            // The green span grows one column for every three seconds: a remaining count of 23
            // gives 8 - 7 = 1, and a remaining count of 2 gives 8.
            Grid.SetColumnSpan(PrgBar1Label, (8 - restantes / 3));
            if ((restantes > 0) && (restantes < 9))
            {
                PrgBar2Label.IsVisible = true;
                PrgBar2Label.BackgroundColor = Color.Red;
                // The red span grows one column each second, from a remaining count of 8 (span 1)
                // to a remaining count of 2 (span 7).
                Grid.SetColumnSpan(PrgBar2Label, 9 - restantes);
            }
        }


        public int getSegsTranscurridos()
        {
            return SegsTranscurridos;
        }
        public int getDecsTranscurridas()
        {
            return DecsTranscurridas;
        }

        public void Stop()
        {
            devTimSegunderoRes.Stop();
            devTimDecimeroRes.Stop();
        }

    }

}
