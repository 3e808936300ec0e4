/*
 * Draws one stamp image for a list of signatures. Each signature gets a 1024 by 512 cell, filled
 * white, framed and lettered with details of the first certificate in its CMS data. Cells are
 * placed one below another or side by side, depending on the PDF StackVertically setting (default
 * true), by shifting the drawing origin after each cell. Fonts, pen and brush are shared static
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using MelveLin.util;
using Courier.NET.DB;
using Courier.NET.engine;

namespace CourierNETLib.Utils {
	public static class SignatureUtils {
		/// <summary>
		/// The x offset at which values are drawn, to the right of the labels at x 10.
		/// </summary>
		private const int VALUE_LEFT_MARGIN = 250;

		public static Bitmap generateSignatureStamp(List<CourierSignature> signs) {
			bool stackVertically = CourierEngine.Instance.getBoolSetting("PDF", "StackVertically", true);
			int height = 512;
			// With StackVertically on and 3 signatures, the bitmap is 1024 by 1536 and the cells
			// start at y 0, 512 and 1024. With it off, the bitmap is 3072 by 512.
			int fullHeight = stackVertically ? (height * signs.Count) : height;
			int width = 1024;
			int fullWidth = stackVertically ? width : (width * signs.Count);
			Bitmap bmp = new Bitmap(fullWidth, fullHeight, PixelFormat.Format32bppArgb);
			Graphics gr = Graphics.FromImage(bmp);
			bmp.SetResolution(300, 300);
			int cnt = 0;
			foreach(CourierSignature sign in signs) {
				// These coordinates are relative to the current cell, because TranslateTransform
				// has moved the origin past each earlier signature.
				gr.FillRectangle(new SolidBrush(Color.White), 0, 0, width, height);
				gr.DrawRectangle(bluePen, 3, 3, width - 6, height - 10);
				System.Security.Cryptography.Pkcs.SignedCms signedCms = new SignedCms();
				signedCms.Decode(sign.File);
				// sign.File is decoded as CMS, and the first embedded certificate supplies every
				// printed field.
				X509Certificate2 cert = signedCms.Certificates[0];
				var details = ASN1Parser.parse(cert.Subject);
				gr.DrawString($"Документ подписан электронной подписью", fntTitle, blueBrush, new RectangleF(150, 20, width - 300, 130), new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center });
				gr.DrawString("Сертификат", fntbold, blueBrush, 10, 170);
				gr.DrawString(cert.SerialNumber, fnt, blueBrush, VALUE_LEFT_MARGIN, 170);
				gr.DrawString("Владелец", fntbold, blueBrush, 10, 220);
				gr.DrawString(ASN1Parser.getName(details), fnt, blueBrush, new RectangleF(VALUE_LEFT_MARGIN, 220, width - VALUE_LEFT_MARGIN - 10, 50));
				gr.DrawString("Должность", fntbold, blueBrush, 10, 270);
				gr.DrawString(ASN1Parser.getTitle(details), fnt, blueBrush, VALUE_LEFT_MARGIN, 270);
				gr.DrawString("Организация", fntbold, blueBrush, 10, 320);
				gr.DrawString(ASN1Parser.getCompany(details), fnt, blueBrush, new RectangleF(VALUE_LEFT_MARGIN, 320, width - VALUE_LEFT_MARGIN - 10, 130));
				// The validity dates are converted to local time before formatting.
				gr.DrawString($"Действителен с {cert.NotBefore.ToLocalTime().ToString("dd.MM.yyyy")} по {cert.NotAfter.ToLocalTime().ToString("dd.MM.yyyy")}", fntSmall, blueBrush, 10, 450);
				cnt++;
				// The origin moves by one cell height or one cell width, matching the bitmap size
				// chosen above.
				if(stackVertically) {
					gr.TranslateTransform(0, height);
				}
				else {
					gr.TranslateTransform(width, 0);
				}
			}
			gr.Flush();
			return bmp;
		}

		private static Pen bluePen = new Pen(Brushes.DarkSlateBlue, 3);
		private static Font fnt = new Font("Arial", 26);
		private static Font fntSmall = new Font("Arial", 20);
		private static Font fntTitle = new Font("Arial", 38, FontStyle.Bold);
		private static Font fntbold = new Font("Arial", 26, FontStyle.Bold);
		private static Font fntboldSmall = new Font("Arial", 20, FontStyle.Bold);

		private static SolidBrush blueBrush = new SolidBrush(Color.DarkSlateBlue);

	}

}
