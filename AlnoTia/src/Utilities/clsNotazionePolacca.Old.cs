using System;
using System.Collections;

namespace AlnoTia.Utilities
{
	public class clsNotazionePolacca
	{
		#region clsNotazionePolacca - CONSTUCTOR AND DESTRUCTOR
		public clsNotazionePolacca()
		{
		
		}
		#endregion

		public class ElementoFormula
		{
			/// <summary>
			/// Per i numeri e' =string.Empty
			/// </summary>
			public string op;

			/// <summary>
			/// Id dell'argomento rapp.
			/// </summary>
			public Guid  idArg;

			/// <summary>
			/// Valore dell'argomento rapp.
			/// </summary>
			public double dVal;

			/// <summary>
			/// Inizializza l'elemento della formula.
			/// </summary>
			/// <param name="sInfo"></param>
			public void SetInfo(string sInfo)
			{
				//operatore?
				try
				{
					if (sInfo == "+" || sInfo == "-" || sInfo == "/" || sInfo == "*" || sInfo == "min" || sInfo == "max")
						op=sInfo;
					else
					{
						op=string.Empty;
						dVal=Convert.ToDouble(sInfo);
					}
				}
				catch
				{
				}
			}
		}

		public class NotazioneDiretta
		{
			#region NotazioneDiretta - Dichiarazioni
			public ArrayList formula;
			int iScan=0;
			#endregion

			public double Calcola()
			{
				iScan=0;
				double dRit=999999;
				try
				{
					dRit=PolaccaDiretta();
				}
				catch
				{
					dRit=999999;
				}

				return dRit;
			}


			/// <summary>
			/// Aggiorna il valore dell'argomento il cui id viene passato in input.
			/// </summary>
			/// <param name="idArgomento">id da aggiornare</param>
			/// <param name="dVal">Val da settare</param>
			/// <returns>True se e' stato trovato</returns>
			public bool SettaArgomento(Guid idArgomento, double dVal)
			{
				bool bRetVal=false;
				for(int i=0;i<formula.Count && !bRetVal;i++)
				{
					bRetVal=((ElementoFormula)formula[i]).idArg==idArgomento;
					if(bRetVal)
						((ElementoFormula)formula[i]).dVal = dVal;
				}

				return bRetVal;
			}

			/// <summary>
			/// Calcola la formula secondo la notazione prefissa.
			/// </summary>
			/// <returns></returns>
			private double PolaccaDiretta() 
			{
				double dRes=999999;
				string s=((ElementoFormula)formula[iScan]).op;
				if(s==string.Empty)//numero?
				{
					dRes=((ElementoFormula)formula[iScan]).dVal;//converto.
					iScan+=1;
				}
				else//operatore?
				{
					s=((ElementoFormula)formula[iScan]).op;
					iScan+=1;
					double dOp1=PolaccaDiretta();
					if(dOp1==999999) return 999999;
					double dOp2=PolaccaDiretta();
					if(dOp2==999999) return 999999;

					switch(s)
					{
						case "min":
							dRes=Math.Min(dOp1,dOp2);
							break;
						case "max":
							dRes=Math.Max(dOp1,dOp2);
							break;

						case "+":
							dRes=dOp1+dOp2;
							break;
						case "-":
							dRes=dOp1-dOp2;
							break;
						case "*":
							dRes=dOp1*dOp2;
							break;
						case "/":
							dRes=dOp1/dOp2;
							break;
					}
				}

				return(dRes);
			}
		}
	}
}
