/*
 * Builds a one-page A4 PDF order sheet for a chimney calculation with iTextSharp. Start places
 * four template images at absolute positions: the header, the drawing on the left, the parts table
 * on the right and the footer. It then writes the quantity, unit, reference number and prices of
 * each calculated position into the table rows. Row heights come from Positions, which scans the
 * table image's pixels for horizontal rule lines and splits each band by the cell counts in the
 * EquipmentCells setting. Text adds customer, supplier and chimney details, and Preise adds the
 * price blocks; both write into the text block that Start opens and must run before Start closes
 * it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using SmartCalc.Calc;
using System.Linq;
using System.Text;
using PdfSharp.Drawing;

namespace SmartCalc.PDFSharpLibrary
{
	/// <summary>
	/// Has no state; Start is the public entry point and the other methods are helpers that only
	/// Start calls.
	/// </summary>
	public class iText
	{
		/// <summary>
		/// Writes the PDF to path and overwrites any existing file there. serverPath is joined to
		/// image names by plain concatenation, so it must end with a separator. calc.graph must
		/// hold the keys Main, Head, Equipment, Footer and EquipmentCells, or the lookups throw.
		/// </summary>
		public static void Start(string path, string serverPath, Calculation calc, Prices prices, List<Position> calcPositions)
		{
			Dictionary<string, string> graph = calc.graph;
			var showDetails = calc.ShowDetails();

		int pageTopValue = 3; // Правый и левый отступы
		float pageTopWidthX = 595 - 2 * pageTopValue; // Ширина информационного блока
		float pageHeightY = 839f; // Высота страницы
		float pageWidthX = 595f; // Ширина страницы

			// Получение полного пути к изображениям
			Image main = Image.GetInstance(serverPath + graph["Main"]);
			// Every image is loaded before the file is created, so a missing template fails before
			// anything is written to path.
			Image head = Image.GetInstance(serverPath + graph["Head"]);
			Image equipment = Image.GetInstance(serverPath + graph["Equipment"]);
			Image footer = Image.GetInstance(serverPath + graph["Footer"]);

			using (FileStream fileStream = new FileStream(path, FileMode.Create))
			{
				Document document = new Document(PageSize.A4); // Создание документа 210х297 мм
				PdfWriter writer = PdfWriter.GetInstance(document, fileStream);

				document.Open();

				// Верхний информационный блок
				float headWidth = pageTopWidthX;
				// Scales the header to the full 589-point block width and keeps its aspect ratio,
				// so a 1000x200 image becomes 589x117.8. Its top edge sits on y 839.
				float headHeight = head.Height * pageTopWidthX / head.Width;
				head.SetAbsolutePosition(pageTopValue, pageHeightY - headHeight);
				head.ScaleAbsolute(headWidth, headHeight);

				Image orderForm = Image.GetInstance(serverPath + "Materialaufstellung.jpg");
				// The overlay sits 265 points in from the block edge and 90 points above the
				// header's bottom edge. It is added only when Bestellung is set.
				orderForm.SetAbsolutePosition(pageTopValue + 265, pageHeightY - headHeight + 90);
				orderForm.ScalePercent(50f);

				// Ширина, высота картинки справа с Bestellformular_blank
				float equipmentHeight = pageWidthX;
				// The table image is scaled to 595 points tall (the page width is reused as its
				// height) with a proportional width. It is right-aligned in the block directly
				// under the header.
				float equipmentWidth = equipment.Width * pageWidthX / equipment.Height;

				// Правые фигуры по умолчанию
				equipment.SetAbsolutePosition(headWidth - equipmentWidth + pageTopValue, pageHeightY - headHeight - equipmentHeight);
				equipment.ScaleAbsolute(equipmentWidth, equipmentHeight);

				// Левые фигуры по умолчанию
				float mainWidth = main.Width * pageWidthX / main.Height;
				// By default the drawing is 585 points tall, 10 less than the table band, with a
				// proportional width.
				float mainHeight = pageWidthX - 10; // Высота 585
				float mainOffset = 10f;

				// Если у левых фигур слишком большая ширина, то вписываем по ней
				if (mainWidth > pageTopWidthX - equipmentWidth)
				{
					mainWidth = pageTopWidthX - equipmentWidth;
					mainHeight = main.Height * mainWidth / main.Width;
					mainOffset = pageWidthX - mainHeight;
				}

				// Левые фигуры
				main.SetAbsolutePosition((pageTopWidthX - equipmentWidth - mainWidth) / 2f + pageTopValue, pageHeightY + mainOffset - headHeight - equipmentHeight - ((equipmentHeight - mainHeight) / 2.0f));
				main.ScaleAbsolute(mainWidth, mainHeight);

				// Нижний информационный блок
				float footerWidth = pageTopWidthX;
				float footerHeight = footer.Height * pageTopWidthX / footer.Width;
				// The footer sits directly below the table band at full block width.
				footer.SetAbsolutePosition(pageTopValue, pageHeightY - headHeight - equipmentHeight - footerHeight);
				footer.ScaleAbsolute(footerWidth, footerHeight);
		
				// Добавление картинок в документ
				document.Add(main);
				document.Add(head);
				if (!string.IsNullOrEmpty(calc.GetTextVariable("Bestellung")))
				{
					document.Add(orderForm);
				}

				document.Add(footer);
				document.Add(equipment);

				// Данные с графиком позиций
				List<float> pdfPositions = Positions(serverPath + graph["Equipment"], graph["EquipmentCells"]);
				List<int> tableRows = new List<int>();
				// The cell list is cumulative, so its last number is the total row count; for
				// example, 3;5;9 gives 9.
				int poscount = int.Parse(graph["EquipmentCells"].Split(';').Last());

				// Запись текста в PDF
				PdfContentByte cb = writer.DirectContent;
				// This text block stays open through Text and Preise and is closed after them.
				cb.BeginText();

				if (!string.IsNullOrEmpty(calc.GetTextVariable("Bestellung")))
				{
					Font font = FontFactory.GetFont("Arial", 8, Font.BOLD);
					// The bold Arial face is looked up at size 8 but drawn at 17.
					cb.SetFontAndSize(font.GetCalculatedBaseFont(false), 17);
					cb.ShowTextAligned(Element.ALIGN_LEFT, "Bestellung", pageTopValue + 271, pageHeightY - headHeight + 94, 0);
				}

				// Обычный шрифт запчасти в таблице
				BaseFont bf = BaseFont.CreateFont(BaseFont.HELVETICA, "Cp1252", false);
				cb.SetFontAndSize(bf, 8);

				// tableRows holds the numbers of the free rows, and each row is claimed once by
				// being removed. IndexOf returns the first equal value, so two rows with the same
				// centre get the same number.
				for (int i = 0; i < pdfPositions.Count; i++)
				{
					tableRows.Add(pdfPositions.IndexOf(pdfPositions[i]) + 1);
				}

				foreach (Position positionPart in calcPositions)
				{
					bool bPos;
					int pos;
					bool searchRange = false;

					// In summary mode the row comes from CalcPos and the search may move upward;
					// in detail mode it comes from CalcPosDetail and the search only moves
					// downward.
					if (!showDetails)
					{
						pos = (int) positionPart.Article.CalcPos;
						bPos = true;

						// For EK and EDW, a row-1 position whose quantity differs from the main
						// article's starts at row 10 instead and searches upward from there.
						if (pos == 1 && positionPart.Quantity != calc.HauptArtikel.Quantity &&
							(calc.vars["Kamintyp"].Value.ToString() == "EK" || calc.vars["Kamintyp"].Value.ToString() == "EDW"))
						{
							pos = 10;
						}
					}
					else
					{
						pos = (int) positionPart.Article.CalcPosDetail;
						bPos = false;
					}

					// A position without a configured row starts just past the last configured
					// cell. It searches downward only, and only such positions print their
					// description.
					if (pos == 0)
					{
						pos = poscount + 1;
						bPos = false;
						searchRange = true;
					}
					// If the wanted row is free it is claimed. Otherwise the search moves up while
					// bPos allows, and at row 1 it turns around and moves down with bPos cleared.
					// It stops once pos exceeds the row count. For example, if rows 5 to 1 are
					// taken, a position wanting row 5 tries 4, 3, 2 and 1, then 2, 3 and so on
					// until it finds a free row. Once every row is taken the loop does not run,
					// and pos keeps its requested value.
					while (tableRows.Count > 0)
					{
						if (tableRows.Contains(pos))
						{
							tableRows.Remove(pos);
							break;
						}

						if (pos >= 2 && bPos)
							pos--;
						else if(pos > pdfPositions.Count)
							break;
	                    else
	                    {
							pos++;
							bPos = false;
						}
					}

					// Positions whose row lies outside 1..Count are not printed.
					if (pos > 0 && pos <= pdfPositions.Count)
					{
						// Converts the offset inside the image to a page y, with a fixed 104-point
						// shift.
						float posY = pageHeightY - pdfPositions[pos - 1] - 104;

						// Описание
						if (searchRange)
						{
							cb.ShowTextAligned(Element.ALIGN_LEFT, positionPart.Description, 235, posY, 0);
						}
						// Количество
						cb.ShowTextAligned(Element.ALIGN_RIGHT, positionPart.Quantity.ToString(), 421, posY, 0);
						// Единица измерения [шт]
						cb.ShowTextAligned(Element.ALIGN_LEFT, positionPart.Article.QuantityUnit, 426, posY, 0);
						// Артикул, код, контроль
						cb.ShowTextAligned(Element.ALIGN_LEFT, positionPart.Article.ReferenceNumber, 446, posY, 0);
						// Цены
						if (string.IsNullOrEmpty(calc.GetTextVariable("Preise")))
						{
							// Цена
							cb.ShowTextAligned(Element.ALIGN_RIGHT, String.Format("{0:# ##0.00}", positionPart.Singleprice), 543, posY, 0);
							// Общая цена
							cb.ShowTextAligned(Element.ALIGN_RIGHT, String.Format("{0:# ##0.00}", positionPart.Totalprice), 587, posY, 0);
						}
					}
				}

				// Text ends and reopens the text block, so the block is open again when Preise
				// writes.
				Text(cb, calc, showDetails, pdfPositions, serverPath);

				Preise(cb, calc, prices, showDetails, pdfPositions, serverPath);

				cb.EndText();

				document.NewPage();
				// Close document.
				document.Close();
				writer.Close();
				fileStream.Close();
			}
	}

		/// <summary>
		/// Writes the header, supplier and chimney fields at fixed coordinates. It reads many text
		/// variables and calc.vars entries such as Kamintyp, Höhe and Luftschacht, which must
		/// exist. The pdfPositions indices used below require at least 19 rows in detail mode and
		/// 10 in summary mode.
		/// </summary>
		private static void Text(PdfContentByte cb, Calculation calc, bool showDetails, List<float> pdfPositions, string serverPath)
		{
			float x = 0;
			float y = 0;
			float pageHeight = 839f;

			Font fontArial = FontFactory.GetFont("Arial", 8, Font.BOLD);
			Font fontArial10 = FontFactory.GetFont("Arial", 10, Font.BOLD);
			Font fontHelvetica = FontFactory.GetFont("Helvetica", 10);
			BaseFont bfHelvetica = BaseFont.CreateFont("Helvetica", "Cp1252", false);

			// The first header line sits at y 773, with the name on the left and the date
			// right-aligned at x 425.
			y = pageHeight - 66;
			cb.SetFontAndSize(fontArial.GetCalculatedBaseFont(false), 10);
			cb.ShowTextAligned(Element.ALIGN_LEFT, calc.GetTextVariable("Anrede") + " " + calc.GetTextVariable("Name"), 8, y, 0);

			cb.SetFontAndSize(bfHelvetica, 10);
			cb.ShowTextAligned(Element.ALIGN_RIGHT, "Datum: " + calc.GetTextVariable("Datum"), 425, y, 0);
			// Ends the text block that Start opened, so ColumnText can write its own text objects;
			// the block is reopened once the column is done.
			cb.EndText();

			y -= 12f;

			ColumnText column = new ColumnText(cb);
			StringBuilder phrase = new StringBuilder();
			// The address is built as Land-Plz, then " Ort" and ", Strasse" only when set. The
			// three trailing spaces separate it from the contact phrase that follows on the same
			// flow.
			phrase.Append(calc.GetTextVariable("Land") + "-" + calc.GetTextVariable("Plz"));
			if (!String.IsNullOrEmpty(calc.GetTextVariable("Ort")))
			{
				phrase.Append(" ");
				phrase.Append(calc.GetTextVariable("Ort"));
			}
			if (!String.IsNullOrEmpty(calc.GetTextVariable("Strasse")))
			{
				phrase.Append(", ");
				phrase.Append(calc.GetTextVariable("Strasse"));
			}

			phrase.Append("   ");
			Phrase addressPhrase = new Phrase(phrase.ToString(), fontArial10);
			Phrase contactPhrase = new Phrase(calc.GetTextVariable("Telefon") + "  " + calc.GetTextVariable("Mail"), fontHelvetica);

			y = pageHeight - 65;

			// The column spans x 8 to 430 and y 15 to 774 with 15-point leading, so the address
			// and contact text wrap there.
			column.SetSimpleColumn(8, y, 430f, 15f, 15f, Element.ALIGN_LEFT);
			column.AddText(addressPhrase);
			column.AddText(contactPhrase);
			column.Go();

			cb.BeginText();

			y -= 30;

			// Bauvorhaben on the left and Info right-aligned share one line at y 744.
			if (calc.GetTextVariable("Bauvorhaben") != null && !calc.GetTextVariable("Bauvorhaben").Equals(""))
			{
				cb.SetFontAndSize(bfHelvetica, 10);
				cb.ShowTextAligned(Element.ALIGN_LEFT, calc.GetTextVariable("Bauvorhaben"), 8, y, 0);
			}
			if (calc.GetTextVariable("Info") != null && !calc.GetTextVariable("Info").Equals(""))
			{
				cb.SetFontAndSize(bfHelvetica, 9);
				cb.ShowTextAligned(Element.ALIGN_RIGHT, calc.GetTextVariable("Info"), 425f, y, 0);
			}

			// The supplier and clerk lines stack down from y 113, stepping by 12, 12, 18, 14 and
			// 12 points. Each step is applied even when its line is empty, so every field keeps a
			// fixed place.
			y = pageHeight - 714;

			y -= 12f;
			if (calc.GetTextVariable("AnbieterName") != null && !calc.GetTextVariable("AnbieterName").Equals(""))
			{
				cb.SetFontAndSize(bfHelvetica, 9);
				cb.ShowTextAligned(Element.ALIGN_LEFT, calc.GetTextVariable("AnbieterName"), 7, y, 0);
			}

			y -= 12f;
			if (calc.GetTextVariable("AnbieterAdresse") != null && !calc.GetTextVariable("AnbieterAdresse").Equals(""))
			{
				cb.SetFontAndSize(bfHelvetica, 9);
				cb.ShowTextAligned(Element.ALIGN_LEFT, calc.GetTextVariable("AnbieterAdresse"), 7, y, 0);
			}

			y -= 12f;
			// Ort and Telefon share one line, and either part can be absent.
			if (!string.IsNullOrEmpty(calc.GetTextVariable("AnbieterOrt")) ||
				!string.IsNullOrEmpty(calc.GetTextVariable("AnbieterTelefon")))
			{
				cb.SetFontAndSize(bfHelvetica, 9);
				phrase = new StringBuilder();
				if (!string.IsNullOrEmpty(calc.GetTextVariable("AnbieterOrt")))
				{
					phrase.Append(calc.GetTextVariable("AnbieterOrt"));
					phrase.Append("    ");
				}

				if (!string.IsNullOrEmpty(calc.GetTextVariable("AnbieterTelefon")))
				{
					phrase.Append("Tel.: ");
					phrase.Append(calc.GetTextVariable("AnbieterTelefon"));
				}

				cb.ShowTextAligned(Element.ALIGN_LEFT, phrase.ToString(), 7, y, 0);
			}

			y -= 18f;
			if (calc.GetTextVariable("SbName") != null && !calc.GetTextVariable("SbName").Equals(""))
			{
				cb.SetFontAndSize(fontArial.GetCalculatedBaseFont(false), 8);
				cb.ShowTextAligned(Element.ALIGN_LEFT, calc.GetTextVariable("SbText") + ": ", 7, y, 0);
			}

			y -= 14f;
			if (calc.GetTextVariable("SbName") != null && !calc.GetTextVariable("SbName").Equals(""))
			{
				cb.SetFontAndSize(bfHelvetica, 9);
				cb.ShowTextAligned(Element.ALIGN_LEFT, calc.GetTextVariable("SbName"), 7, y, 0);
			}
			y -= 12f;
			if (calc.GetTextVariable("SbTelefon") != null && !calc.GetTextVariable("SbTelefon").Equals(""))
			{
				cb.SetFontAndSize(bfHelvetica, 9);
				cb.ShowTextAligned(Element.ALIGN_LEFT, calc.GetTextVariable("SbTelefon"), 7, y, 0);
			}

			// Height and main article number fill fixed fields at y 716.5 and 704.5.
			y = pageHeight - 122.5f;
			cb.SetFontAndSize(bfHelvetica, 10);
			cb.ShowTextAligned(Element.ALIGN_LEFT, calc.vars["Höhe"].Value.ToString() + " m", 330, y, 0);

			y = pageHeight - 134.5f;
			cb.SetFontAndSize(bfHelvetica, 10);
			cb.ShowTextAligned(Element.ALIGN_LEFT, calc.HauptArtikel.Article.Number, 330, y, 0);

			// For types other than EK and EDW, the main article's dimension is printed; its y
			// depends on the mode. EK and EDW print their wall-distance option instead, with
			// "nein" shown as Standard.
			if (calc.vars["Kamintyp"].Value.ToString() != "EK" && calc.vars["Kamintyp"].Value.ToString() != "EDW")
			{
				y = showDetails ? pageHeight - 193 : pageHeight - 159;
				cb.SetFontAndSize(bfHelvetica, 7);
				cb.ShowTextAligned(Element.ALIGN_RIGHT, calc.HauptArtikel.Article.Dimension + " cm", 390, y, 0);
			}
			else
			{
				string offset;

				if (calc.vars["Kamintyp"].Value.ToString() == "EK")
				{
					offset = calc.vars["Wandabstand > 50mm"].Value.ToString();
				}
				else
				{
					offset = calc.vars["Wandabstand > 75mm (50mm)"].Value.ToString();

				}
				if(offset == "nein")
				{
					offset = "Standard";
				}

				y = pageHeight - 146.5f;
				cb.SetFontAndSize(bfHelvetica, 10);
				cb.ShowTextAligned(Element.ALIGN_LEFT, offset, 330, y, 0);
			}


			cb.SetFontAndSize(fontArial.GetCalculatedBaseFont(false), 8);

			// Picks where to put the bold X mark from the chimney type and the Luftschacht option.
			// RU LAF ZZ uses x 317 only for a small diameter of 14 or 16 with a large diameter of
			// 18.
			if (calc.vars["Kamintyp"].Value.ToString().Contains("EZ"))
			{
				if (calc.vars["Luftschacht"].Value.ToString() == "nein")
				{
					x = 244;
				}
				else
				{
					x = 275;
				}
				y = showDetails ? pageHeight - 104 - 123 : pageHeight - 104 - 91;
			}
			else if (calc.vars["Kamintyp"].Value.ToString().Contains("ZZ"))
			{
				if (calc.vars["Kamintyp"].Value.ToString() == "RU LAF ZZ")
				{
					if (calc.vars["kleiner Durchmesser"].Value.Equals("14") || calc.vars["kleiner Durchmesser"].Value.Equals("16"))
					{
						if (calc.vars["großer Durchmesser"].Value.Equals("18"))
						{
							x = 317;
						}
						else
						{
							x = 365;
						}
					}
					else
					{
						x = 365;
					}
				}
				else if (calc.vars["Luftschacht"].Value.ToString() == "nein")
				{
					x = 317;
				}
				else
				{
					x = 365;
				}
				y = showDetails ? pageHeight - 104 - 123 : pageHeight - 104 - 91;
			}
			else if (calc.vars["Kamintyp"].Value.ToString() == "RUK")
			{
				if (calc.vars["Luftschacht"].Value.ToString() == "nein")
				{
					x = 273;
				}
				else
				{
					x = 337;
				}
				y = showDetails ? pageHeight - 104 - 123 : pageHeight - 104 - 91;
			}
			// Types that match none of the branches leave x at 0, so no mark is drawn.
			if (x != 0 && y != 0)
				cb.ShowTextAligned(Element.ALIGN_LEFT, "X", x, y, 0);

			// The weight line moves up to y 219 for EDW; otherwise it sits at y 142.
			if (calc.vars["Kamintyp"].Value.ToString() != "EDW")
			{
				y = pageHeight - 697;
			}
			else
			{
				y = pageHeight - 620;
			}
			cb.SetFontAndSize(bfHelvetica, 8);
			cb.ShowTextAligned(Element.ALIGN_RIGHT, "Gewicht Kamin: ca. " + calc.CalcWeight() + " kg", 390, y, 0);

			cb.SetFontAndSize(bfHelvetica, 7);
			// Extra articles are matched by number prefix or substring, and one article can match
			// more than one of the checks below.
			foreach (Position positionPart in calc.ZusatzArtikel)
			{
				if (positionPart.Article.Number.StartsWith("AP"))
				{
					// The cover plate label uses row 19 in detail mode and row 10 in summary mode.
					// The plate value is hidden for RU PLUS, but the outer size is still shown.
					y = showDetails ? pageHeight - pdfPositions[18] - 104 : pageHeight - pdfPositions[9] - 104;
					if (calc.vars.ContainsKey("Abdeckplatte") && calc.vars["Abdeckplatte"].Value != null)
					{
						if (!showDetails)
						{
							if (calc.vars["Kamintyp"].Value.ToString() != "RU PLUS")
							{
								cb.ShowTextAligned(Element.ALIGN_LEFT, calc.vars["Abdeckplatte"].Value.ToString(), 300, y + 5, 0);
							}
							cb.ShowTextAligned(Element.ALIGN_LEFT, "Außenmaß: " + positionPart.Article.Dimension, 236, y - 6, 0);
						}
						else
						{
							if (calc.vars["Kamintyp"].Value.ToString() != "RU PLUS")
							{
								cb.ShowTextAligned(Element.ALIGN_LEFT, calc.vars["Abdeckplatte"].Value.ToString(), 300, y + 3, 0);
							}
							cb.ShowTextAligned(Element.ALIGN_LEFT, "Außenmaß: " + positionPart.Article.Dimension, 235, y - 5, 0);
						}
					}
				}

				if (positionPart.Article.Number.StartsWith("FFZ") || positionPart.Article.Number.StartsWith("FFE"))
				{
					// The checkbox image is loaded again for each matching article and placed near
					// row 5 in summary mode or row 11 in detail mode.
					Image kaestchen = Image.GetInstance(serverPath + "Kaestchen.jpg");

					if (!showDetails)
					{
						y = pageHeight - pdfPositions[4] - 104;
						kaestchen.SetAbsolutePosition(246, y - 2);
					}
					else
					{
						y = pageHeight - pdfPositions[10] - 115;
						kaestchen.SetAbsolutePosition(290, y - 2);
					}
					kaestchen.ScalePercent(50f);

					if (!showDetails)
					{
						if (calc.vars.ContainsKey("Lüftung") && calc.vars["Lüftung"].Value != null)
						{
							cb.ShowTextAligned(Element.ALIGN_CENTER, "Lüftung" + positionPart.Article.Dimension, 271, y + 13, 0);

							cb.AddImage(kaestchen, true);

							// The runs of spaces shift the centred X under one of the three words
							// in the label below: links, rechts or any other value for gegenüber.
							if (calc.vars["Lüftung"].Value.ToString() == "links")
							{
								cb.ShowTextAligned(Element.ALIGN_CENTER, "X                    " + positionPart.Article.Dimension, 271, y + 2, 0);
							}
							else if (calc.vars["Lüftung"].Value.ToString() == "rechts")
							{
								cb.ShowTextAligned(Element.ALIGN_CENTER, "          X          " + positionPart.Article.Dimension, 271, y + 2, 0);
							}
							else
							{
								cb.ShowTextAligned(Element.ALIGN_CENTER, "                    X" + positionPart.Article.Dimension, 271, y + 2, 0);
							}
							cb.ShowTextAligned(Element.ALIGN_CENTER, "links  rechts  gegenüber" + positionPart.Article.Dimension, 281, y - 6, 0);


						}
					}
                    else
                    {
						if (calc.vars.ContainsKey("Lüftung") && calc.vars["Lüftung"].Value != null)
						{
							cb.ShowTextAligned(Element.ALIGN_CENTER, "Lüftung" + positionPart.Article.Dimension, 315, y + 13, 0);

							cb.AddImage(kaestchen, true);

							if (calc.vars["Lüftung"].Value.ToString() == "links")
							{
								cb.ShowTextAligned(Element.ALIGN_CENTER, "X                    " + positionPart.Article.Dimension, 315, y + 2, 0);
							}
							else if (calc.vars["Lüftung"].Value.ToString() == "rechts")
							{
								cb.ShowTextAligned(Element.ALIGN_CENTER, "          X          " + positionPart.Article.Dimension, 315, y + 2, 0);
							}
							else
							{
								cb.ShowTextAligned(Element.ALIGN_CENTER, "                    X" + positionPart.Article.Dimension, 315, y + 2, 0);
							}
							cb.ShowTextAligned(Element.ALIGN_CENTER, "links  rechts  gegenüber" + positionPart.Article.Dimension, 325, y - 6, 0);

						}
					}
				}

				// The roof-duct value is written next to row 8.
				if (positionPart.Article.Number.Contains("DDF"))
				{

					y = pageHeight - pdfPositions[7] - 104;

					if (calc.vars.ContainsKey("Dachdurchführung") && calc.vars["Dachdurchführung"].Value != null)
					{
						cb.SetFontAndSize(fontArial.GetCalculatedBaseFont(false), 8);
						cb.ShowTextAligned(Element.ALIGN_LEFT, calc.vars["Dachdurchführung"].Value.ToString(), 325, y + 4, 0);
					}
				}
			}
		}

		/// <summary>
		/// Fills the price area of the footer. A chimney-top block is shown when Kaminkopf is ja;
		/// otherwise a steel top block is shown when Edelstahlaufsatz is set and not "nein". These
		/// are followed by the variant and chimney price columns. The label reads Listenpreis when
		/// the matching discount is 0 and Preis otherwise.
		/// </summary>
		private static void Preise(PdfContentByte cb, Calculation calc, Prices prices, bool showDetails, List<float> pdfPositions, string serverPath)
		{
			float x = 0;
			float y = 0;
			float pageHeight = 839f;

			Font fontArial = FontFactory.GetFont("Arial", 8, Font.BOLD);
			BaseFont bfHelvetica = BaseFont.CreateFont("Helvetica", "Cp1252", false);

			// The chimney-top labels and the structure, colour and grid fields are printed even
			// when prices are hidden; only the four amounts depend on Preise.
			if (calc.vars["Kaminkopf"].Value != null && calc.vars["Kaminkopf"].Value.ToString() == "ja")
			{
				x = 357;
				y = pageHeight - 711;
				cb.SetFontAndSize(bfHelvetica, 7);
				if (prices.DiscountChimneyTop == 0)
				{
					cb.ShowTextAligned(Element.ALIGN_LEFT, "Listenpreis", x, y, 0);
				}
				else
				{
					cb.ShowTextAligned(Element.ALIGN_LEFT, "Preis", x, y, 0);
				}
				y = pageHeight - 720;
				cb.ShowTextAligned(Element.ALIGN_LEFT, "Kaminkopf:", x, y, 0);
				x = 290;
				y = pageHeight - 763;
				cb.SetFontAndSize(bfHelvetica, 8);
				cb.ShowTextAligned(Element.ALIGN_LEFT, calc.vars["Struktur Kaminkopf"].Value.ToString(), x, y, 0);
				y = pageHeight - 779;
				cb.ShowTextAligned(Element.ALIGN_LEFT, calc.vars["Farbe Kaminkopf"].Value.ToString(), x, y, 0);
				x = 320;
				y = pageHeight - 795;
				// The grid value has " cm" removed, so only the number appears right-aligned at x
				// 320.
				cb.ShowTextAligned(Element.ALIGN_RIGHT, calc.vars["Raster Kaminkopf"].Value.ToString().Replace(" cm", ""), x, y, 0);

				if (string.IsNullOrEmpty(calc.GetTextVariable("Preise")))
				{
					// Цена за единицу
					x = 455;
					y = pageHeight - 720;
					cb.ShowTextAligned(Element.ALIGN_RIGHT, String.Format("{0:# ##0.00} €", prices.PriceChimneyTop), x, y, 0);
					// Доставка
					y = pageHeight - 744;
					cb.ShowTextAligned(Element.ALIGN_RIGHT, String.Format("{0:# ##0.00} €", prices.FreightChimneyTop), x, y, 0);
					// Налоги
					y = pageHeight - 767;
					cb.ShowTextAligned(Element.ALIGN_RIGHT, String.Format("{0:# ##0.00} €", prices.TaxChimneyTop), x, y, 0);
					// Общая стоимость
					y = pageHeight - 793;
					cb.ShowTextAligned(Element.ALIGN_RIGHT, String.Format("{0:# ##0.00} €", prices.PriceWithTaxChimneyTop), x, y, 0);
				}
			}
			else if (calc.vars["Edelstahlaufsatz"].Value != null && calc.vars["Edelstahlaufsatz"].Value.ToString() != "nein")
			{
				x = 357;
				y = pageHeight - 711;
				cb.SetFontAndSize(bfHelvetica, 7);
				if (prices.DiscountChimney == 0)
				{
					cb.ShowTextAligned(Element.ALIGN_LEFT, "Listenpreis", x, y, 0);
				}
				else
				{
					cb.ShowTextAligned(Element.ALIGN_LEFT, "Preis", x, y, 0);
				}
				y = pageHeight - 720;
				cb.ShowTextAligned(Element.ALIGN_LEFT, "Aufsatz:", x, y, 0);
				x = 235;
				y = pageHeight - 733;
				cb.SetFontAndSize(bfHelvetica, 8);
				cb.ShowTextAligned(Element.ALIGN_LEFT, calc.vars["Edelstahlaufsatz"].Value.ToString(), x, y, 0);
				x = 250;
				y = pageHeight - 746;
				cb.SetFontAndSize(bfHelvetica, 7);
				// Each selected option moves the next line down 8 points, so with both set,
				// Putztür lands at y 85 and Mündungsabdeckung at y 77.
				if (calc.vars["Putztür Edelstahlaufsatz"].Value != null && calc.vars["Putztür Edelstahlaufsatz"].Value.ToString() == "ja")
				{
					y -= 8;
					cb.ShowTextAligned(Element.ALIGN_LEFT, "Putztür", x, y, 0);
				}
				if (calc.vars["Mündungsabdeckung Edelstahlaufsatz"].Value != null && calc.vars["Mündungsabdeckung Edelstahlaufsatz"].Value.ToString() == "ja")
				{
					y -= 8;
					cb.ShowTextAligned(Element.ALIGN_LEFT, "Mündungsabdeckung", x, y, 0);
				}
				x = 320;
				y = pageHeight - 793;
				cb.ShowTextAligned(Element.ALIGN_RIGHT, calc.vars["Bauhöhe Edelstahlaufsatz"].Value.ToString().Replace(" cm", ""), x, y, 0);
				if (string.IsNullOrEmpty(calc.GetTextVariable("Preise")))
				{
					// Цена за единицу
					x = 455;
					y = pageHeight - 720;
					cb.ShowTextAligned(Element.ALIGN_RIGHT, String.Format("{0:# ##0.00} €", prices.PriceESA), x, y, 0);
					// Налоги
					y = pageHeight - 767;
					cb.ShowTextAligned(Element.ALIGN_RIGHT, String.Format("{0:# ##0.00} €", prices.TaxESA), x, y, 0);
					// Общая стоимость
					y = pageHeight - 793;
					cb.ShowTextAligned(Element.ALIGN_RIGHT, String.Format("{0:# ##0.00} €", prices.PriceWithTaxESA), x, y, 0);
				}
			}

			if (string.IsNullOrEmpty(calc.GetTextVariable("Preise")))
			{
				// блок "Варианты"
				if (prices.ExtraChargeVariant != 0)
				{
					// Extra Aufschlag
					x = 237;
					y = pageHeight - 736;
					cb.SetFontAndSize(bfHelvetica, 7);
					cb.ShowTextAligned(Element.ALIGN_LEFT, String.Format("{0:0} %", prices.ExtraChargeVariant), x, y, 0);

					// Цены
					x = 410;
					// Экстра цена
					cb.SetFontAndSize(bfHelvetica, 8);
					cb.ShowTextAligned(Element.ALIGN_RIGHT, String.Format("{0:# ##0.00} €", prices.ExtraPriceChimneyVariant), x, y, 0);
					// Цена за единицу
					y = pageHeight - 720;
					cb.ShowTextAligned(Element.ALIGN_RIGHT, String.Format("{0:# ##0.00} €", prices.PriceChimney), x, y, 0);
					// Доставка
					y = pageHeight - 755;
					cb.ShowTextAligned(Element.ALIGN_RIGHT, String.Format("{0:# ##0.00} €", prices.FreightChimney), x, y, 0);
					// Налоги
					y = pageHeight - 772;
					cb.ShowTextAligned(Element.ALIGN_RIGHT, String.Format("{0:# ##0.00} €", prices.TaxChimneyVariant), x, y, 0);
					// Общая стоимость
					y = pageHeight - 793;
					cb.ShowTextAligned(Element.ALIGN_RIGHT, String.Format("{0:# ##0.00} €", prices.PriceWithTaxChimneyVariant), x, y, 0);
				}

				// блок "Kamin"
				if (calc.vars["Kamintyp"].Value.Equals("EK") || calc.vars["Kamintyp"].Value.Equals("EDW"))
				{
					x = 424;
				}
				else
				{
					x = 467;
				}
				y = pageHeight - 711;
				cb.SetFontAndSize(bfHelvetica, 7);
				if (prices.DiscountChimney == 0)
				{
					cb.ShowTextAligned(Element.ALIGN_LEFT, "Listenpreis", x, y, 0);
				}
				else
				{
					cb.ShowTextAligned(Element.ALIGN_LEFT, "Preis", x, y, 0);
				}
				y = pageHeight - 720;
				if (calc.vars["Kamintyp"].Value.Equals("EDW"))
				{
					cb.ShowTextAligned(Element.ALIGN_LEFT, "Variante 1:", x, y, 0);
				}
				else
				{
					cb.ShowTextAligned(Element.ALIGN_LEFT, "Kamin:", x, y, 0);
				}

				// Цены
				x = 585;
				// Цена за единицу
				cb.SetFontAndSize(bfHelvetica, 8);
				cb.ShowTextAligned(Element.ALIGN_RIGHT, String.Format("{0:# ##0.00} €", prices.PriceChimney), x, y, 0);
				// Доставка
				y = pageHeight - 744;
				cb.ShowTextAligned(Element.ALIGN_RIGHT, String.Format("{0:# ##0.00} €", prices.FreightChimney), x, y, 0);
				// Налоги
				y = pageHeight - 767;
				cb.ShowTextAligned(Element.ALIGN_RIGHT, String.Format("{0:# ##0.00} €", prices.TaxChimney), x, y, 0);
				// Общая стоимость
				y = pageHeight - 793;
				cb.ShowTextAligned(Element.ALIGN_RIGHT, String.Format("{0:# ##0.00} €", prices.PriceWithTaxChimney), x, y, 0);
			}
		}

		/// <summary>
		/// Finds the vertical centre of every table row in the image at path. cells is the
		/// cumulative list of cell counts per band between rule lines. Because the arrays are 30
		/// long, cells may have at most 30 entries and the scan may record at most 29 lines. The
		/// result is in points, scaled by 1.05 and 1.008, with a 4.8-point offset.
		/// </summary>
		private static List<float> Positions(string path, string cells)
		{
			List<float> pdfPositions = new List<float>();
			double[] positionLine = new double[30];
			double[] positionOffset = new double[30];
			int[] positionPdfCount = new int[30];
			int i = 0;


			// Bands with no entry in cells default to one row.
			while (i < 30)
			{
				positionPdfCount[i++] = 1;
			}
			int start = 0;
			int n = 0;
			// Turns cumulative ends into per-band counts, so 3;5;9 gives 3, 2 and 4.
			foreach (string str in cells.Split(';'))
			{
				int end = int.Parse(str);
				positionPdfCount[n] = end - start;
				start = end;
				n++;
			}
			// The bitmap supplies pixel colours, and XImage supplies the image height in points
			// for converting pixel rows.
			System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(Path.GetFullPath(path));
			XImage image = XImage.FromFile(path);
			double heightPoint = image.PointHeight;

			i = 0;
			// Scans pixel column 640 from row 50 downward and stops 3 rows before the bottom, so y
			// + 2 stays inside the image.
			for (double y = 50; y < bitmap.Height - 3; y++)
			{
				int pointY = (int)(y / (bitmap.Height / heightPoint));
				// A white pixel followed by two non-white ones marks the top edge of a rule at
				// least two pixels thick.
				if (bitmap.GetPixel(640, (int)y).ToString() == "Color [A=255, R=255, G=255, B=255]")
				{
					if (bitmap.GetPixel(640, (int)y + 1).ToString() != "Color [A=255, R=255, G=255, B=255]")
					{
						if (bitmap.GetPixel(640, (int)y + 2).ToString() != "Color [A=255, R=255, G=255, B=255]")
						{
							i++;
							positionLine[i] = pointY * 1.05;
							positionOffset[i] = positionLine[i] - positionLine[i - 1];
							// The first rule only sets the reference line, because its gap is
							// measured from 0. From the second rule on, each gap is the band
							// between two rules, and band i - 2 supplies its cell count.
							if (i >= 2)
							{
								// A gap under 15 points ends the scan, and later rules are
								// ignored.
								if (positionOffset[i] < 15)
								{
									break;
								}
								else
								{
									positionOffset[i] /= positionPdfCount[i - 2];
									for (double c = positionPdfCount[i - 2]; c >= 1; c--)
									{
										// Splits the band into equal cells and adds their centres
										// from top to bottom. For example, rules at 170 and 200
										// with 2 cells give a step of 15, so the centres are (200
										// - 15 - 7.5 + 4.8) * 1.008 = 183.76 and (200 - 7.5 + 4.8)
										// * 1.008 = 198.88.
										pdfPositions.Add((float)((positionLine[i] - (c - 1) * positionOffset[i] - (positionOffset[i] / 2.0) + 4.8) * 1.008));
									}
								}
							}
						}
					}
				}
			}
			bitmap.Dispose();
			image.Dispose();

			return pdfPositions;
		}








		/// <summary>
		/// Creating an instance does nothing, because all functionality is static.
		/// </summary>
		public iText()
		{

		}
	
}
}
