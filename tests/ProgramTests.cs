/*
 * Runs the built program end to end through the dotnet host with chosen arguments and checks its
 * captured standard output. Tests check the heading, the check-digit warning, one-line error
 * messages, and the barcode. To check the barcode, the x of each printed rect becomes one module
 * of a 95-character string.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace svgISBN.Tests
{
	public class ProgramTests
	{
		// 9780306406157 worked out by hand from the EAN-13 tables: guard, LGGLGL for 7803 06, middle, R codes for 406157, guard.
		const string modules9780306406157 = "10101110110001001010011101111010100111010111101010101110011100101010000110011010011101000100101";

		static string run(params string[] args)
		{
			ProcessStartInfo psi = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
			psi.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "svgISBN.dll"));
			foreach (string a in args) psi.ArgumentList.Add(a);
			using (Process p = Process.Start(psi))
			{
				// Reading all output before WaitForExit keeps the child from blocking on a full
				// pipe.
				string output = p.StandardOutput.ReadToEnd();
				p.WaitForExit();
				return output;
			}
		}

		// A '1' at the x of each printed rect.
		static string modules(string output)
		{
			// EAN-13 spans 95 modules: 3 guard, 42, 5 middle, 42, 3 guard.
			char[] ms = new string('0', 95).ToCharArray();
			foreach (Match m in Regex.Matches(output, "<rect +x=\"(\\d+)\""))
				ms[int.Parse(m.Groups[1].Value)] = '1';
			return new string(ms);
		}

		[Fact]
		public void ISBN13_PrintsHeadingAndBarcode()
		{
			string output = run("9780306406157");
			Assert.Contains("<h2>Corrected ISBN-13:9780306406157</h2>", output);
			Assert.DoesNotContain("Check digit doesn't match", output);
			Assert.Equal(modules9780306406157, modules(output));
		}

		[Fact]
		public void CheckDigit_RemainderZero_IsZero()
		{
			// Weighted sum of the first twelve digits is 100; 100 mod 10 is 0, so the check digit
			// must be 0.
			string output = run("9783161484100");
			Assert.Contains("<h2>Corrected ISBN-13:9783161484100</h2>", output);
			Assert.DoesNotContain("Check digit doesn't match", output);
		}

		/// <summary>
		/// Only the wrong final 8 warns; the ISBN-10 and hyphenated forms convert silently.
		/// </summary>
		[Theory]
		[InlineData("0306406152", false)]
		[InlineData("9780306406158", true)]
		[InlineData("978-0-306-40615-7", false)]
		public void CorrectedISBN_IsInHeadingAndBars(string input, bool warned)
		{
			string output = run(input);
			Assert.Contains("<h2>Corrected ISBN-13:9780306406157</h2>", output);
			Assert.Equal(warned, output.Contains("Check digit doesn't match 7; not a valid ISBN."));
			Assert.Equal(modules9780306406157, modules(output));
		}

		[Fact]
		public void ISBN10_CheckCharacterX_IsAccepted()
		{
			string output = run("080442957X");
			Assert.StartsWith("<br><h2>Corrected ISBN-13:9780804429573</h2><br>", output);
			// Compares against a 13-digit run rather than a hand-worked module string.
			Assert.Equal(modules(run("9780804429573")), modules(output));
		}

		[Fact]
		public void WrongInput_PrintsOneLineMessage()
		{
			Assert.Equal("ISBN must be 10 or 13 digits." + Environment.NewLine, run());
			Assert.Equal("Must be 13 digits." + Environment.NewLine, run("12345"));
		}
	}
}
