/*
 * Checks the overall structure of an MNS text file read line by line: a header read by a subclass,
 * then a run of documents each checked by a subclass-supplied checker, then the === end marker and
 * a final document-count check. checkDocument drives the whole pass and stores its error list in
 * the log field, which checkDocNum later appends to. The header map and a digest collecting each
 * document's payer info are kept for the getters. The reader position is shared state: each step
 * consumes lines from where the previous step stopped.
 */
using com.rennefen.mns.formatchecker.doc;
using com.rennefen.mns.formatchecker.intf;
using com.rennefen.mns.formatchecker.util;
using java.lang;

using java.util;
using IKVM.Attributes;
using IKVM.Runtime;
using System.Runtime.CompilerServices;

namespace com.rennefen.mns.formatchecker
{
	/// <summary>
	/// Базовый класс для проверки формата МНС-файла
	/// </summary>
	[Implements(new string[] {"com.rennefen.mns.formatchecker.intf.IMNSBasicFormatChecker"})]
	public abstract class BasicMNSFileChecker : java.lang.Object, IMNSBasicFormatChecker
	{

		/// <summary>
		/// Родительский объект, который проверяет весь формат целиком</summary>
		protected internal IMNSFormatChecker checker;

		// Rebuilt from the header map on each checkDocument; the no-argument constructor gives an
		// empty one, so getFileDigest is non-null even before a check.
		protected internal SimpleMNSFileInfo digest;

		[Signature("Ljava/util/List<Lcom/rennefen/mns/formatchecker/intf/IMNSFormatError;>;")]
		protected internal java.util.List log;

		// Expected document count compared with docNumCnt in checkDocNum; this class only ever
		// sets it to 0.
		protected internal int docNumClaimed;

		// Incremented once per document whose check finished without an exception.
		protected internal int docNumCnt;

		[Signature("Lcom/rennefen/mns/formatchecker/util/CaseInsensitiveHashMap<Ljava/lang/String;>;")]
		protected internal CaseInsensitiveHashMap fileHeaderInfo;

		protected internal MNSDocByteArrayReader reader;

		protected internal string majorVersion;

		[Signature("(Ljava/util/List<Lcom/rennefen/mns/formatchecker/intf/IMNSFormatError;>;)Lcom/rennefen/mns/formatchecker/util/CaseInsensitiveHashMap<Ljava/lang/String;>;")]
		protected internal abstract CaseInsensitiveHashMap readMainHeader(java.util.List l);

		protected internal abstract GenericMNSFormChecker getDocChecker();

		[Signature("()Ljava/util/Map<Ljava/lang/String;Ljava/lang/String;>;")]
		public virtual java.util.Map getFileHeaderInfo()
		{
			return this.fileHeaderInfo;
		}

		public virtual SimpleMNSFileInfo getFileDigest()
		{
			return digest;
		}

		[Signature("(Ljava/util/List<Lcom/rennefen/mns/formatchecker/intf/IMNSFormatError;>;)V")]
		[LineNumberTable(new byte[] {92, 108, 102, 118, 42, 134, 97, 112, 127, 12, 42, 134, 129, 112, 150, 10, 166, 129, 108, 102, 159, 22, 10, 198})]
		protected internal virtual void checkEndOfFile(java.util.List log)
		{
			string text = reader.readLineCP866();
			if (text == null)
			{
				log.add(new MNSFormatError("", "WRONG_STRUCT", "Неожиданный конец файла: ожидался маркер ===", reader.getLineNum()));
				return;
			}

			if (!text.Equals("==="))
			{
				log.add(new MNSFormatError("", "WRONG_MARKER", "Здесь ожидался маркер ===, обнаружено: " + text, reader.getLineNum()));
				return;
			}

			if (!reader.endsWithCRLF())
			{
				log.add(new MNSFormatError("", "WRONG_STRUCT", "Файлы формата МНС должны завершаться символами перевода строки <CR><LF>.", reader.getLineNum()));
				return;
			}

			text = reader.readLineCP866();
			if (text != null)
			{
				log.add(new MNSFormatError("", "WRONG_STRUCT", "Ожидался конец файла, вместо этого обнаружена строка: '" + text + "'", reader.getLineNum()));
			}
		}

		[LineNumberTable(new byte[] {52, 113, 191, 43, 236, 61, 230, 69})]
		protected internal virtual void checkDocNum()
		{
			if (this.docNumClaimed != this.docNumCnt)
			{
				this.log.add(new MNSFormatError("КолДок", "WRONG_STRUCT", "Количество документов, заявленное в КолДок (" + this.docNumClaimed + "), не совпадает с найденным: " + this.docNumCnt, this.reader.getLineNum() + 1));
			}
		}

		[LineNumberTable(new byte[] {159, 177, 232, 50, 103, 103, 199, 103, 231, 72, 112})]
		public BasicMNSFileChecker()
		{
			this.checker = null;
			this.digest = null;
			this.log = null;
			this.docNumClaimed = 0;
			this.docNumCnt = 0;
			this.digest = new SimpleMNSFileInfo(new CaseInsensitiveHashMap());
		}

		[LineNumberTable(new byte[] {159, 187, 232, 40, 103, 103, 199, 103, 231, 83, 107, 103, 103, 103})]
		public BasicMNSFileChecker(MNSDocByteArrayReader reader, IMNSFormatChecker checker, string majorVersion)
		{
			this.checker = null;
			this.digest = null;
			this.log = null;
			this.docNumClaimed = 0;
			this.docNumCnt = 0;
			this.fileHeaderInfo = new CaseInsensitiveHashMap();
			this.reader = reader;
			this.checker = checker;
			this.majorVersion = majorVersion;
		}

		[LineNumberTable(59)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual MNSFormatCache getSchemaCache()
		{
			return checker.getSchemaCache();
		}

		public virtual IMNSFormatChecker getRootChecker()
		{
			return checker;
		}

		[Signature("()Ljava/util/List<Lcom/rennefen/mns/formatchecker/intf/IMNSFormatError;>;")]
		[LineNumberTable(new byte[] {27, 108, 114, 145, 108, 107, 117, 135, 114, 255, 25, 70, 229, 59, 97, 102, 127, 1, 63, 0, 134, 133, 110, 101, 108, 102})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual java.util.List checkDocument()
		{
			java.util.List log = this.log = new ArrayList(1);
			this.fileHeaderInfo = readMainHeader(log);
			digest = new SimpleMNSFileInfo(this.fileHeaderInfo);

			while (true)
			{
				string text = reader.peekLineCP866();
				if (text == null)
				{
					break;
				}

				if (text.Equals("==="))
				{
					break;
				}

				GenericMNSFormChecker docChecker = getDocChecker();
				try
				{
					log.addAll(docChecker.checkFormat());
					digest.getPayers().add(docChecker.getPayerInfo());
				}
				catch (System.Exception ex)
				{
					Exception ex2 = (Exception)ByteCodeHelper.MapException<Exception>((System.Exception)ex, (ByteCodeHelper.MapFlags)0);
					if (ex2 == null)
					{
						throw;
					}

					Exception ex3 = ex2;
					ex3.printStackTrace();
					log.add(new MNSFormatError("", "ERROR", "Критическая ошибка: " + ex3.getMessage(), reader.getLineNum()));
					break;
				}

				docNumCnt++;
			}

			checkEndOfFile(log);
			checkDocNum();
			return log;
		}

		public virtual string getMajorVersion()
		{
			return this.majorVersion;
		}

		public virtual void setMajorVersion(string majorVersion)
		{
			this.majorVersion = majorVersion;
		}
	}
}
