/*
 * Builds and holds the Xamarin.Forms images for a memory card game: a grid of card faces, life
 * hearts, digit images, mode and difficulty icons, and reusable popup slots. The constructor
 * creates every image and then calls mezclar, which deals pairs of picture ids into matriz and
 * points each card image at its file. Later calls to mezclar reshuffle the same image objects in
 * place. Pulsar1 and Pulsar2 record the two chosen positions that pulsadasOk compares.
 * mostrarVidas redraws a status grid, and mostrarPopup lays out and animates a streak-and-points
 * banner; a static flag makes a call that arrives while another is animating return without
 * showing anything.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;


namespace XFappPrueba
{
	public class Imagenes
	{
		public int numIm = 12;  //numero de tarjetas
		private int filas = 4;
		private int columnas = 3;
		/// <summary>
		/// Fixed capacity of 30, so filas*columnas must not exceed 30; cards are stored row-major
		/// at fila*columnas+columna.
		/// </summary>
		private Image[]  matImagenes = new Image[30] ; //matriz de imagenes (tarjetas)
		private Image[]  matVidas    = new Image[8]  ; //matriz de Vidas
		/// <summary>
		/// Index 0..9 holds digit images and index 10 holds n10.png, matching what sourceNumber
		/// returns for values above 9.
		/// </summary>
		public  Image[]  matNums     = new Image [11]; //matriz de Nums      pueda mirarlo la pagina // Previous mejor puntuacion
		public  Image[]  matNums2    = new Image [11]; //matriz de Nums2                           //
		public  Image[]  popup       = new Image [15];

		public  Image    imgMas;    //pasado a publico, para usar props.
		public  Image    imgMas2;   //pasado a publico, para usar props.

		/// <summary>
		/// Static, so the guard is shared by every Imagenes instance, not just this one.
		/// </summary>
		private static bool mostrandoPopUp;

		/// <summary>
		/// Parallel to matImagenes: each entry is the picture id on that card, and two equal
		/// entries form a pair.
		/// </summary>
		private int[] matriz = new int [30]; //valor 99, si no es jugable en la posicion

		public Image Tiempo = new Image{Source="tiempo2.png"}; //pasado a publico, para usar props.
		public Image Tiempo2 = new Image{Source="tiempo.png"}; //pasado a publico, para usar props.


		private int pulsada1;
		private int pulsada2;
																
		private Button bPulsado1;   //Para poder cambiar propiedades en tarjetas
		private Button bPulsado2;



		public Settings settings;


		public Image fondo3 = new Image(); //600x772
		public Image fondo5 = new Image(); //flores
		public Image fondo7 = new Image(); //maderas

		public Image fondo9 = new Image();//typewriter 




		public  string imagenBoton = "florBoton.png";


		public  Image p_perfect,p_fast,p_visto;
		public Image p_perfect_128, p_fast_128, p_visto_128;

		public Image m_arcade,m_infinito,m_cartas;
		public Image n_facil,n_medio,n_dificil;
		public Image img, img_tools;



		public Imagenes(Settings s):this( s,4,3)
		{
		}

		/// <summary>
		/// Sets the grid size before building the card images, then deals them with mezclar, so
		/// every card has a source once the object is constructed.
		/// </summary>
		public Imagenes(Settings s,int numF,int numC)
		{
			
			
			settings = s;

			fondo3.Source = "fondo3.JPG";
			fondo5.Source = "fondo5.JPG";
			fondo7.Source = "fondo7.JPG";
			fondo9.Source = "fondo9.JPG";


			for (int i = 0; i < 8; i++)
			{
				matVidas [i] = new Image ();
				matVidas [i].Source  = "vida2.png";
				//cada vida un corazón
			}

			for (int i = 0; i < 15;i++){
				popup[i] = new Image ();
			}
				

			for (int i = 0; i < 10; i++) { 

				this.matNums [i] = new Image (); 
				this.matNums [i].Source = "n0" + i.ToString()+".png" ; 
				this.matNums2 [i] = new Image ();
				this.matNums2 [i].Source = "n0" + i.ToString()+".png" ; 

			}
			this.matNums [10] = new Image (); 
			this.matNums [10].Source = "n10.png" ; 
			this.matNums2 [10] = new Image (); 
			this.matNums2 [10].Source = "n10.png" ; 


			this.imgMas = new Image ();
			this.imgMas.Source = "mas.png";

			this.imgMas2 = new Image ();
			this.imgMas2.Source = "mas.png";


			p_perfect = new Image();
			p_fast= new Image();
			p_visto = new Image();

			p_perfect.Source = "p_perfect512.png";
			p_fast.Source = "p_fast512.png";
			p_visto.Source = "p_visto512.png";


			p_perfect_128 = new Image();
			p_fast_128= new Image();
			p_visto_128 = new Image();

			p_perfect_128.Source = "p_perfect_128.png";
			p_fast_128.Source = "p_fast_128.png";
			p_visto_128.Source = "p_visto_128.png";

		m_arcade = new Image();
		m_infinito= new Image();
		m_cartas = new Image();

			m_arcade.Source = "m_arcade_128.png";
			m_infinito.Source = "m_infinito_128.png";
			m_cartas.Source = "m_cartas_128.png";


		n_facil = new Image();
			n_medio = new Image();
			n_dificil = new Image();

			n_facil.Source = "n_facil_128.png"; 
			n_medio.Source = "n_medio_128.png"; 
			n_dificil.Source = "n_dificil_128.png"; 
				

			img_tools = new Image();
			img_tools.Source = "tools.png";


			
			


			this.filas = numF;
			this.columnas = numC;
			// The number of playable cards equals the number of grid cells here; mezclar deals
			// numIm/2 pairs.
			numIm = numF* numC;
			for (var i = 0; i < this.filas; i++) {
				for (int j = 0; j < this.columnas; j++) {
					Image x = new Image();
					// Stores the card's row-major index as text on the image itself.
					x.ClassId = (i*this.columnas+j).ToString();
					x.Margin = new Thickness(3,3,3,3);			
					this.matImagenes [i*this.columnas+j] = x;


				}
			}
			this.mezclar();

		}	


		/// <summary>
		/// The chained constructor has already shuffled a 4x3 board with 12 cards, so this count
		/// only takes effect the next time mezclar runs.
		/// </summary>
		public Imagenes(Settings s,int numImagenes):this( s,4,3)
		{
			this.numIm = numImagenes;
		}
		public void mostrarVidas(Grid grid,int vidas, Settings settings)
		{
			// Only six hearts are shown however many lives remain, and columns 6 and 7 are kept
			// for the mode and difficulty icons.
			int tam = vidas;
		
			if (tam > 6){
				tam = 6;
			}



			// Keeps the first two children and clears the rest, so hearts and icons from the
			// previous call are not added twice.
			while (grid.Children.Count > 2) {
				grid.Children.RemoveAt (2);
			}



				for (int i = 0; i < tam ; i++){
				
					grid.Children.Add (
						this.matVidas[i],
						i,
						0
					);
					Grid.SetRowSpan(this.matVidas [i], 2);
				}

			// The img field is reused: first for the mode icon, then for the difficulty icon.
			img = m_arcade;
			if (settings.modo == Modo.Infinito){
				img = m_infinito;
			}
			if (settings.modo == Modo.Cartas){
				img = m_cartas;
			}

			grid.Children.Add (
				img,
				6,
				0
			);
			Grid.SetRowSpan(img, 2);

			img.Scale = 1.2;

			img = n_facil;
			if (settings.dificultad == Dificultad.Normal){
				img = n_medio;
			}
			if (settings.dificultad == Dificultad.Dificil){
				img = n_dificil;
			}
			grid.Children.Add (
				img,
				7,
				0
			);
			Grid.SetRowSpan(img, 2);
			img.Scale = 1.2;




		}

		/// <summary>
		/// 0..9 map to their own digit file; any larger value shares n10.png.
		/// </summary>
		public string sourceNumber(int i){
			if (i <= 9)
				return "n0" + i.ToString () + ".png";
			return "n10.png";
		}


		/// <summary>
		/// Relative visible width of a glyph within its square image, used to tighten spacing: 0
		/// gives 0.87, 1 gives 0.638, -1 (an icon) gives 0.88, and any other digit 0.715.
		/// </summary>
		public double anchode(int i){
			double d = 0.715;

			if (i == 0){
				d = 0.87; //1 ocupa mas area que 0
			}

			if (i == 1){
				d = 0.638; // 0 ocupa mas area que 1
			}
			if (i == -1){
				d = 0.88; // imagenes de cuadrado no ocupan el mismo area que digitos
			}
			return d;
		}


		public async Task mostrarPopup(int rachaVisto,int rachaPerfect,int rapidez, Grid grid,Button boton,double screenWidth){
			// Layout and scale are relative to a 900-unit-wide screen; a 450-wide screen gives
			// 0.5.
			double escalaFinal = screenWidth / 900.0;

			// pos always indexes the last filled popup slot; -1 means none yet.
			int pos = -1;
			int puntosTotalPopUP = 0;
			double[] anch = new double[15];
			double[] trans = new double[15];

			if (!mostrandoPopUp) {
				mostrandoPopUp = true;
				boton.Text = ""; //quitamos texto para que no interfiera con el pop up


				// Each positive streak adds two slots: its count, then its icon.
				if (rachaVisto > 0) { //si soy visto...
					popup [++pos].Source = sourceNumber (rachaVisto);
					anch [pos] = anchode (rachaVisto);
					popup [++pos].Source = "p_visto_64.png";
					anch [pos] = anchode (-1);
				}
				
				
				if (rachaPerfect > 0) { //...ademas perfect...
					popup [++pos].Source = sourceNumber (rachaPerfect);
					anch [pos] = anchode (rachaPerfect);
					popup [++pos].Source = "p_perfect_64.png";
					anch [pos] = anchode (-1);
				}
				
				
				if (rapidez > 0) { //...y rapido 
					popup [++pos].Source = sourceNumber (rapidez);
					anch [pos] = anchode (rapidez);
					popup [++pos].Source = "p_fast_64.png";
					anch [pos] = anchode (-1);
				}
				
				if (rachaPerfect * rapidez > 0) {
					puntosTotalPopUP += Partida.incrementoPuntosPerfectRapidez(rachaPerfect,rapidez);
				}
				if (rachaPerfect > 0) {
					puntosTotalPopUP += Partida.incrementoPuntosPerfect (rachaPerfect);
				}
				if (rachaVisto > 0) {
					puntosTotalPopUP += Partida.incrementoPuntosVisto (rachaVisto);
				}		
					if (rachaPerfect *rapidez * rachaVisto > 0) {
						puntosTotalPopUP += Partida.incrementoPuntosCombo3 (rachaVisto,rachaPerfect,rapidez);
				}




				bool mil = false;
				int puntosShow = puntosTotalPopUP;
				// From 5000 points up the value is shown in thousands with a k suffix, e.g. 7400
				// becomes 7 followed by k.
				if (puntosTotalPopUP > 4999) {
					puntosShow = puntosShow / 1000;
					puntosTotalPopUP = puntosTotalPopUP / 1000;
					mil = true;
				}

				// Digits are written right to left: with pos at 1 and 350 points, pos moves to 4
				// and slots 2, 3 and 4 receive 3, 5 and 0.
				pos += puntosTotalPopUP.ToString ().Length;
				for (int i = 0; i < puntosTotalPopUP.ToString().Length; i++) {
					popup [pos - i].Source = sourceNumber (puntosShow % 10);
					anch [pos - i] = anchode (puntosShow % 10);
					puntosShow = puntosShow / 10;
	
				}


				if (mil) {
					popup [++pos].Source = "k_64.png";
					anch [pos] = anchode (5);
				}




				for (int i = 0; i < pos+1; i++) {
					// Half of each glyph's unused width; subtracting it pulls that glyph toward
					// its neighbour while keeping it centred.
					trans[i] = (1-anch[i]) / 2.0; //petit ecart entre deux nombres grace à la translation telle que le centre du nombre reste au milieu
				}

				//Mostramos popup
				for (int i = 0; i < pos + 1; i++) {
					// Every slot goes into the same cell; horizontal placement comes only from
					// TranslationX below.
					grid.Children.Add (
						this.popup [i],
						0,
						0
					);		
				}
					double factor = 1.0;
					if (this.popup [0].Height < 60) {
						factor = 1.8; // dispositivo pequeño
					}


					// Running x position: each slot starts where the previous glyph's width ended,
					// minus its own trim.
					double movimiento = 100.0 * anch [0];
					for (int i = 1; i < pos + 1; i++) {
						movimiento -= 100.0 * trans [i];
						// This index is the first digit of the points (the k slot shifts it by
						// one), so a full-width gap separates the streak groups from the points.
						if (i == (mil ? 0 : 1) + pos - puntosTotalPopUP.ToString ().Length) {
							movimiento += 100.0 * escalaFinal;
						}
						if (!mil && puntosTotalPopUP > 999) {
							// For 1000..4999 shown in full, pos-2 is the hundreds digit, so 1250
							// gets a half gap between 1 and 250.
							if (i == pos - 2) {
								movimiento += 100.0 * escalaFinal / 2.0;
							}
						}
						this.popup [i].TranslationX = movimiento * escalaFinal;
						movimiento += 100.0 * anch [i];
					}



					for (int i = 0; i < pos + 1; i++) {
						this.popup [i].Opacity = 0;
						this.popup [i].Scale = 0.2;
					}
					// All slots start their animation together; awaiting only the last one paces
					// each step, since every slot uses the same duration.
					for (int i = 0; i < pos; i++) {
						popup [i].FadeTo (1, 370);
					}
					await popup [pos].FadeTo (1, 370);
					for (int i = 0; i < pos; i++) {
						popup [i].ScaleTo (escalaFinal * 1.4 * factor, 200);
					}
					await popup [pos].ScaleTo (escalaFinal * 1.4 * factor, 200);

					for (int i = 0; i < pos; i++) {
						popup [i].ScaleTo (escalaFinal * factor, 200);
					}
					await popup [pos].ScaleTo (escalaFinal * factor, 200);


					for (int i = 0; i < pos; i++) {
						popup [i].FadeTo (0.8, 900);
					}
					await popup [pos].FadeTo (0.8, 900);

					for (int i = 0; i < pos; i++) {
						popup [i].FadeTo (0, 200);
					}
					await popup [pos].FadeTo (0, 200);

				
			


				// Cleared only after the fade-out finishes, so a popup requested during the
				// animation is dropped.
				mostrandoPopUp = false;
			}

		}

		public int getPulsada1() {
			return this.pulsada1;
		}

		public int getPulsada2() {
			return this.pulsada2;
		}

		public void Pulsar1(int pos,Button b){
			this.pulsada1 = pos;
			this.bPulsado1 = b;
		}
		public void Pulsar2(int pos,Button b){
			this.pulsada2 = pos;
			this.bPulsado2= b;
		}

		/// <summary>
		/// The pool of ids is capped at 99, or at numImagParam when the theme is not esLorca.
		/// </summary>
		public void mezclar(int numImagParam = 99){
			var rnd = new Random();
			int j;
			int tmp;
			int max;
			if(settings.esLorca()){
				max = Math.Min(settings.numImagenesTema(), 99);
			}
			else{
				max= Math.Min(settings.numImagenesTema(), numImagParam);
			}

			
			// Ensures at least numIm/2 distinct ids, and never fewer than 6.
			if (max < Math.Max(6, this.numIm/2)){
				max = Math.Max(6, this.numIm/2);
			}
			string source;
			int[] mat = new int [max];
			for (int i = 0; i < max; i++) {
				mat[i] = i+1;
			}
			for (int i = 0; i < max; i++) {
				j = rnd.Next(0, max); //aleatorio en [0,max)
				tmp = mat[i];			//guardo en tmp el que estaba ahi antes del intercambio
				mat[i] = mat[j];	//hago el intercambio
				mat[j] = tmp;	//hago el intercambio
			}
			for (int i = 0; i < this.numIm/2; i++) {			
				matriz [i]= mat[i];
				// With 12 cards, ids mat[0..5] fill slots 0..5 and again 6..11, giving six pairs
				// before the second shuffle.
				matriz [i+this.numIm/2] = mat[i];   // matriz y matImagenes sirven para cambiar las tarjetas a la vez, no se hace en la superficie.
			}
			//ahora se consigue que las tarjetas replicadas vayan a otra de las posiciones posibles aleatoriamente (ya con imagen asignada)
			for (int i = 0; i < this.numIm; i++) {			
				j = rnd.Next(0, this.numIm); //aleatorio en [0,this.numIm)
				tmp = matriz [i];			//guardo en tmp el que estaba ahi antes del intercambio
				matriz [i]= matriz[j];	//hago el intercambio
				matriz [j] = tmp;	//hago el intercambio
			}	

			//las que no existen

			for (int i = this.numIm; i < this.filas*this.columnas; i++) {
				// Cells beyond numIm get 99, the value esJugable rejects.
				matriz [i]= 99;
			}

			// Fixed swaps relocate whatever sits at these indices. If 10 and 11 hold 99, the
			// 3-row-by-4 path leaves them at 8 and 11, and the 4-by-3 path leaves them at 9 and
			// 11.
			if (filas < columnas) {

				permuta (10, 8);
				permuta (3, 10);
				permuta (0, 9);
				permuta (6, 4);

			} else {

				permuta (10, 9);
				permuta (10, 0);
				permuta (8, 2);
				permuta (6, 10);
				permuta (7, 1);

			}
			for (int i = 0; i < this.filas; i++) {
				for (int j2 = 0; j2 < this.columnas; j2++) {
					source = matriz [i*this.columnas+j2].ToString();
					// Ids are padded to two digits, e.g. 7 becomes 07, before the settings prefix
					// is added.
					if (source.Length < 2) {
						source = "0"+source;
					}
					// Filler cells always use .png; playable cards use the theme suffix from
					// settings.
					if (matriz [i*this.columnas+j2] == 99) {
						source = settings.prefijo()+source + ".png";
					} else {
						source = settings.prefijo()+source + settings.sufijo();
						
					}
					matImagenes [i*this.columnas+j2].Source = source;
				}
			}


		}



		public void permuta(int x, int y){
			int tmp = matriz [x];
			matriz[x] = matriz[y];
			matriz[y] = tmp;
		}

		public Image getImagen(int pos){
			return matImagenes [pos];
		}
		public int getNumImagenes(){
			return this.numIm;
		}

		public Image getNumero(int pos){
			return this.matNums [pos];
		}

		public Image getNumero2(int pos){
			return this.matNums2 [pos];
		}


		public bool iguales(int pos1,int pos2){
			return (matriz [pos1]== matriz[pos2]);
		}

		public bool iguales(int f1, int c1, int f2, int c2){
			// Same comparison as above, using the row-major index fila*columnas+columna.
			return (matriz [f1*this.columnas+c1]== matriz[f2*this.columnas+c2]);
		}

		public bool pulsadasOk(){
			// Compares the two positions last stored by Pulsar1 and Pulsar2.
			return this.iguales (pulsada1, pulsada2);
		}

		public bool esJugable(int pos){
			// The 99 filler fails this test; dealt ids pass only while they stay below 90.
			return (matriz[pos] < 90);
		}


	}

}
