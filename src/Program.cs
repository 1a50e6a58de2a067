/*
 * Turns an ISBN given on the command line into an EAN-13 barcode drawn as SVG. Main fills the R
 * and G pattern tables, then SVG_EAN pulls out the digits, widens a 10-digit ISBN with the 978
 * prefix, recomputes the check digit with checkDigit_ISBN13, and draws one SVGCanvas rectangle per
 * dark module. fillCodes must run before SVG_EAN, because RCODE and GCODE stay null until then.
 */
using System;

namespace svgISBN
{
	class Program
	{
		/// <summary>
		/// Parity of the six left digits, chosen by the first digit. The first digit gets no bars
		/// of its own and is carried only by this L/G mix.
		/// </summary>
		static string[] first6 =
		{ "LLLLLL",
		  "LLGLGG",
		  "LLGGLG",
		  "LLGGGL",
		  "LGLLGG",
		  "LGGLLG",
		  "LGGGLL",
		  "LGLGLG",
		  "LGLGGL",
		  "LGGLGL"
		};

		static string[] LCODE =
		{ "0001101",
		  "0011001",
		  "0010011",
		  "0111101",
		  "0100011",
		  "0110001",
		  "0101111",
		  "0111011",
		  "0110111",
		  "0001011"
		};

		/// <summary>
		/// Alternating weights of 1 and 3 over the first twelve digits, as the EAN-13 check sum
		/// uses.
		/// </summary>
		static int[] weights = { 1,3,1,3,1,3,1,3,1,3,1,3 };

		// to be filled by the software.
		static string[] RCODE;
		static string[] GCODE;

		public static char digitToChar(int d)
		{
			switch (d)
			{
				case 1: return '1';
				case 2: return '2';
				case 3: return '3';
				case 4: return '4';
				case 5: return '5';
				case 6: return '6';
				case 7: return '7';
				case 8: return '8';
				case 0: return '0';
				case 9: return '9';
				default: return '?';
			}
		}

		public static string reverse(string s)
		{
			char[] cs = s.ToCharArray();
			char[] rs = new char[cs.Length];
			int j = 0;
			for (int i = cs.Length-1; i>=0; i--) rs[j++] = cs[i];
			return new System.String(rs);
		}

		/// <summary>
		/// RCODE is the bitwise complement of LCODE, and GCODE is RCODE reversed. For example,
		/// 0001101 gives R 1110010 and G 0100111.
		/// </summary>
		public static void fillCodes()
		{
			RCODE = new string[10];
			GCODE = new string[10];
			for (int i=0; i<10; i++)
			{
				char[] lbits = LCODE[i].ToCharArray();
				char[] rbits = new char[7];
				for (int j=0; j<7; j++)
				{
					if (lbits[j] == '0') rbits[j] = '1';
					else rbits[j] = '0';
				}
				RCODE[i] = new string(rbits);
				GCODE[i] = reverse(RCODE[i]);
			}
		}

		/// <summary>
		/// Takes the first twelve digit characters and skips anything else, such as hyphens. Fewer
		/// than twelve runs off the array and throws IndexOutOfRangeException. Example:
		/// 978030640615 gives a weighted sum of 93, so 10 - 3 = 7.
		/// </summary>
		public static int checkDigit_ISBN13(string ISBN)
		{
			char[] thisOne = ISBN.ToCharArray();
			int[] digits = new int[12];
			int k=0, i=0;
			for (; k<12;)
			{
				if (Char.IsDigit(thisOne[i]))
				{
					int d = 0;
					int.TryParse("" + thisOne[i], out d);
					digits[k++] = d;
				}
				i++;
			}

			int sum = 0;
			i = 0;
			for (; i<12; i++)
			sum += digits[i] * weights[i];

			// A sum ending in 0 gives 10 here, which the next line folds to 0.
			int cd = (10 - (sum % 10));
			if (cd > 9) cd = 0;

			return cd;
		}

		public static string SVG_EAN(string ISBN13)
		{
			SVGCanvas sc = new SVGCanvas();

			char[] cs = ISBN13.ToCharArray();
			int[] idigs = new int[13];
			int j = 0, i=0;
			// Stops after 13 digits, so any further characters are ignored.
			for (; j<13 && i < cs.Length; i++)
			{
				if (Char.IsDigit(cs[i]))
				{
					int d = 0;
					int.TryParse("" + cs[i], out d);
					idigs[j++] = d;
				}
				else if (j == 9 && i == cs.Length-1 && Char.ToUpper(cs[i]) == 'X') idigs[j++] = 10; // an ISBN-10's last character X
			}

			// Ten digits are prefixed with 978; idigs[12] then holds the ISBN-10's own check digit
			// until the computed one replaces it below.
			bool done10 = false;
			if (j == 10)
			{
				done10 = true;
				int[] tmp = new int[13];
				int k = 3;

				// prefixes the 10 digits with 978
				tmp[0]=9; tmp[1]=7; tmp[2]=8;
				string sret = "";
				for (i=0; i<10; i++)
				{
					tmp[k] = idigs[i];
					k++;
				}

				idigs = tmp;
				for (i=0; i<13; i++)
				{
					sret += idigs[i];
				}
				ISBN13 = sret;
			}
			else if (j < 13)
			{
				throw (new Exception("Must be 13 digits."));
			}

			int checkDig = checkDigit_ISBN13(ISBN13);
			// A mismatch only prints a warning; idigs[12] takes the computed digit either way. An
			// ISBN-10's own check digit is not an ISBN-13 one, so it is not compared.
			if (!done10 && checkDig != idigs[12])
			{
				Console.WriteLine("Check digit doesn't match " + checkDig + "; not a valid ISBN.");
			}

			idigs[12] = checkDig;
			char[] cArr = new char[13];
			for (i=0; i<13; i++) cArr[i] = digitToChar(idigs[i]);

			ISBN13 = new string(cArr);

			Console.WriteLine("<br><h2>Corrected ISBN-13:" + ISBN13 + "</h2><br>");

			int righti; int unit;
			unit = 1;
			righti = 0;

			int f = idigs[0];
			// line at lead
			sc.rect(righti, 0, unit, 26); righti += unit*2;
			sc.rect(righti, 0, unit, 26); righti += unit;
			char[] first6digits = first6[f].ToCharArray();
			for (i=1; i<7; i++)
			{
				string useCode = null;
				if (first6digits[i-1]=='L')
					useCode = LCODE[idigs[i]];
				else if (first6digits[i-1]=='G')
					useCode = GCODE[idigs[i]];
				else
					useCode = null; // should not happen

				for (j=0; j<7; j++)
				{
					if (useCode[j]=='1') sc.rect(righti, 0, unit, 21);
					righti += unit;
				}
			}

			// middle on one line.
			righti += unit;
			sc.rect(righti, 0, unit, 26); righti += unit*2;
			sc.rect(righti, 0, unit, 26); righti += unit*2;

			for (i=7; i<13; i++)
			{
				string useCode = RCODE[idigs[i]];
				for (j=0; j<7; j++)
				{
					if (useCode[j]=='1') sc.rect(righti, 0, unit, 21);
					righti += unit;
				}
			}

			// guard at right
			sc.rect(righti, 0, unit, 26); righti += unit*2;
			sc.rect(righti, 0, unit, 26); righti += unit;
			return sc.toSVG();
		}

		static void Main(string[] args)
		{
			try
			{
				fillCodes();

				Console.Write(SVG_EAN(args[0]));

			}
			catch (IndexOutOfRangeException)
			{
				// Reached when no argument is given, or when checkDigit_ISBN13 runs out of digits.
				Console.WriteLine("ISBN must be 10 or 13 digits.");
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
			}
		}
	}
}
