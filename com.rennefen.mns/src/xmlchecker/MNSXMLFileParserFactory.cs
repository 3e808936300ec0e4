/*
 * Picks and configures the MNSXMLFile subclass that will check a file. It parses the header with a
 * reader chosen from the file name, then walks a fixed chain of tests on the upper-cased file-name
 * prefix, the root element and the format version; the first test that matches wins. Some branches
 * only choose a schema name, leaving the plain MNSXMLFile fallback to create the parser. Finally
 * it wires the logger, XSD cache and header reader into the result and applies any branch-specific
 * schema name. It returns null when no file type is recognised.
 */
using System;
using java.lang;
using com.rennefen.mns.formatchecker;
namespace com.rennefen.mns.xmlchecker
{
	public class MNSXMLFileParserFactory
	{
		public static MNSXMLFile createMNSXMLFileParser(string filename, byte[] content, MNSFormatCache mnsFormatCache, XSDSchemaCache xsdCache, MNSXMLCheckerLoggerIntf logger)
		{
			// An empty value means "no override". Branches that set it replace the schema name
			// only at the very end, after defaults have been applied.
			string schemaFileName = "";
			java.io.File file = new java.io.File(filename);
			MNSXMLHeaderReader headerReader = MNSXMLHeaderReaderFactory.createHeaderReader(file.getName(), mnsFormatCache);
			headerReader.setIsXsdSchemaNeeded(true);
			java.io.File sourceFile = null;
			// With null content the file is read from disk by path. Otherwise the bytes are
			// parsed, and filename is passed on only as a name.
			if (content == null)
			{
				sourceFile = new java.io.File(filename);
			}
			if (sourceFile != null)
			{
				headerReader.parseHeaders(sourceFile);
			}
			else
			{
				headerReader.parseHeaders(content);
			}
			string rootElement = headerReader.getRootElement();
			string formatVersion = headerReader.getFormatVersion();
			if (logger != null)
			{
				logger.addDiagMsg(new StringBuilder().append("ВерсФорм: ").append(headerReader.formatVersionAttr).append(", по СППДФ: ").append(headerReader.getFormatVersion()).append(" ").append(headerReader.getDefaultSchemaFileName()).toString());
			}
			// Matching uses only the last path component, upper-cased. For example,
			// "/in/on_sfakt_1.xml" becomes "ON_SFAKT_1.XML".
			string upperName = file.getName();
			if (sourceFile != null)
			{
				upperName = sourceFile.getName();
			}
			upperName = upperName.ToUpper();
			// The flag is set after parseHeaders has already run, so it can only affect later uses
			// of the reader, which is kept on xmlFile.hr.
			if (upperName.StartsWith("ON_", StringComparison.Ordinal) || upperName.StartsWith("DP_", StringComparison.Ordinal))
			{
				headerReader.isPeriodForcedTo99 = true;
			}
			MNSXMLFile xmlFile = null;
			// Order matters because the first match wins. A "NO_NDFL2_…" name would otherwise fall
			// into the later "5" format-version or "NO_" branches.
			if (upperName.StartsWith("NO_NDFL2_", StringComparison.Ordinal))
			{
				if (sourceFile != null)
				{
					xmlFile = new MNSXMLNDFL5File(filename, sourceFile.getName(), mnsFormatCache);
				}
				else
				{
					xmlFile = new MNSXMLNDFL5File(content, filename, mnsFormatCache);
				}
				xmlFile.setSchemaFileName(headerReader.getDefaultSchemaFileName());
			}
			else
			{
				// This more specific ON_ prefix is tested before the catch-all ON_ branch, which
				// would otherwise take it as UT229File5.
				if (rootElement.Equals("Файл") && upperName.StartsWith("ON_ZVLRPOK_", StringComparison.Ordinal))
				{
					if (sourceFile != null)
					{
						xmlFile = new TCZayavFile5(filename, sourceFile.getName(), mnsFormatCache);
					}
					else
					{
						xmlFile = new TCZayavFile5(content, filename, mnsFormatCache);
					}
					xmlFile.setSchemaFileName(headerReader.getDefaultSchemaFileName());
				}
				else
				{
					// DP_ names with root "Файл" land here. Names with other roots go on to the
					// later tests.
					if (rootElement.Equals("Файл") && (upperName.StartsWith("ON_SFAKT_", StringComparison.Ordinal) || upperName.StartsWith("ON_KORSFAKT_", StringComparison.Ordinal) || upperName.StartsWith("DP_", StringComparison.Ordinal)))
					{
						if (sourceFile != null)
						{
							xmlFile = new SFFile5(filename, sourceFile.getName(), mnsFormatCache);
						}
						else
						{
							xmlFile = new SFFile5(content, filename, mnsFormatCache);
						}
						xmlFile.setSchemaFileName(headerReader.getDefaultSchemaFileName());
					}
					else
					{
						// Unlike its neighbours, this branch neither checks the root element nor
						// calls setSchemaFileName. schemaFileName also stays empty, so the final
						// override does not touch this parser either.
						if (upperName.StartsWith("ON_SCHFDOPPOK_", StringComparison.Ordinal) || upperName.StartsWith("ON_KORSCHFDOPPOK_", StringComparison.Ordinal) || upperName.StartsWith("ON_NSCHFDOPPOK_", StringComparison.Ordinal) || upperName.StartsWith("ON_NSCHFDOPPOKMARK_", StringComparison.Ordinal) || upperName.StartsWith("ON_NSCHFDOPPOKPROS_", StringComparison.Ordinal) || upperName.StartsWith("ON_NKORSCHFDOPPOK_", StringComparison.Ordinal))
						{
							if (sourceFile != null)
							{
								xmlFile = new KNDInfPokFile(filename, sourceFile.getName(), mnsFormatCache);
							}
							else
							{
								xmlFile = new KNDInfPokFile(content, filename, mnsFormatCache);
							}
						}
						else
						{
							// Catch-all for ON_ names with root "Файл" that none of the more
							// specific ON_ prefixes above matched.
							if (rootElement.Equals("Файл") && (upperName.StartsWith("UT_", StringComparison.Ordinal) || upperName.StartsWith("SR_", StringComparison.Ordinal) || upperName.StartsWith("ON_", StringComparison.Ordinal) || upperName.StartsWith("NO_PERZV_", StringComparison.Ordinal) || upperName.StartsWith("VO_FVBG_", StringComparison.Ordinal)))
							{
								if (sourceFile != null)
								{
									xmlFile = new UT229File5(filename, sourceFile.getName(), mnsFormatCache);
								}
								else
								{
									xmlFile = new UT229File5(content, filename, mnsFormatCache);
								}
								xmlFile.setSchemaFileName(headerReader.getDefaultSchemaFileName());
							}
							else
							{
								if (rootElement.Equals("Файл") && (upperName.StartsWith("IU_ZAPR_", StringComparison.Ordinal) || upperName.StartsWith("UO_ION_", StringComparison.Ordinal)))
								{
									IONFile5 ionFile;
									if (sourceFile != null)
									{
										ionFile = new IONFile5(filename, sourceFile.getName(), mnsFormatCache);
									}
									else
									{
										ionFile = new IONFile5(content, filename, mnsFormatCache);
									}
									xmlFile = ionFile;
									// A schema is chosen only if IONFile5 has not already set one,
									// and only for formatVersionAttr "5.01", "5.02" or "5.03". Any
									// other version leaves schemaFileName empty, so no schema name
									// is applied here.
									if (ionFile.getSchemaFileName() == null || ionFile.getSchemaFileName().Length == 0)
									{
										if (headerReader.formatVersionAttr.Equals("5.01"))
										{
											schemaFileName = "IU_ZAPR_1_851_01_05_01_01.xsd";
										}
										else
										{
											if (headerReader.formatVersionAttr.Equals("5.02"))
											{
												schemaFileName = "IU_ZAPR_1_851_01_05_02_01.xsd";
											}
											else
											{
												if (headerReader.formatVersionAttr.Equals("5.03"))
												{
													schemaFileName = "IU_ZAPR_1_851_01_05_03_01.xsd";
												}
											}
										}
									}
								}
								else
								{
									// From this point on, any format version that starts with "5"
									// selects MNSXMLFile50 whatever the name, for example version
									// "5.03" with a name that no earlier test matched.
									if (upperName.StartsWith("NO_NALOG_", StringComparison.Ordinal) || formatVersion.StartsWith("5", StringComparison.Ordinal))
									{
										if (sourceFile != null)
										{
											xmlFile = new MNSXMLFile50(filename, sourceFile.getName(), mnsFormatCache);
										}
										else
										{
											xmlFile = new MNSXMLFile50(content, filename, mnsFormatCache);
										}
										xmlFile.setSchemaFileName(headerReader.getDefaultSchemaFileName());
									}
									else
									{
										if (upperName.StartsWith("NO_", StringComparison.Ordinal))
										{
											// The search for '_' starts at index 3, which skips
											// the "NO_" prefix. For example, "NO_ABC_1.XML" gives
											// index 6 and prefix "NO_ABC_", so format version
											// "4.01" yields "NO_ABC_4.01.xsd". With no further '_'
											// the index is -1, the prefix is "", and the schema
											// name becomes "4.01.xsd".
											int separatorIndex = upperName.IndexOf('_', 3);
											if (sourceFile != null)
											{
												xmlFile = new MNSXMLFile401(filename, sourceFile.getName(), mnsFormatCache);
											}
											else
											{
												xmlFile = new MNSXMLFile401(content, filename, mnsFormatCache);
											}
											string prefix = upperName.Substring(0, separatorIndex + 1);
											xmlFile.setSchemaFileName(new StringBuilder().append(prefix).append(formatVersion).append(".xsd").toString());
										}
										else
										{
											if (rootElement.Equals("НДФЛ2"))
											{
												if (sourceFile != null)
												{
													xmlFile = new MNSXMLFile(filename, mnsFormatCache);
												}
												else
												{
													xmlFile = new MNSXMLFile(content, mnsFormatCache);
												}
												// An unknown 2NDFL version is only printed.
												// schemaFileName stays "", so an empty schema name
												// is set here and the final override skips it.
												if (headerReader.getFormatVersionAttr().Equals(""))
												{
													schemaFileName = "dohod2005.xsd";
												}
												else
												{
													if (headerReader.getFormatVersionAttr().Equals("4.00001"))
													{
														schemaFileName = "DOHOD_2NDFL_02.xsd";
													}
													else
													{
														Console.WriteLine(new StringBuilder().append("Неизвестная версия формата 2НДФЛ: ").append(headerReader.getFormatVersionAttr()).toString());
													}
												}
												xmlFile.setSchemaFileName(schemaFileName);
											}
											else
											{
												// These root-only branches set just schemaFileName
												// and leave xmlFile null. The fallback below
												// therefore builds a plain MNSXMLFile, and this name
												// then replaces its default schema.
												if (rootElement.Equals("ЕСН"))
												{
													schemaFileName = "NP_NO_1_008_00_400_000.xsd";
												}
												else
												{
													if (rootElement.Equals("СВПФ"))
													{
														schemaFileName = "NP_NO_1_035_00_400_000.xsd";
													}
													else
													{
														if (rootElement.Equals("К_2_180_06_001_000"))
														{
															schemaFileName = "NP_NO_2_180_06_001_000.xsd";
														}
														else
														{
															if (rootElement.Equals("К_2_180_06_001_001"))
															{
																schemaFileName = "NP_NO_2_180_06_001_001.xsd";
															}
															else
															{
																if (rootElement.StartsWith("К_2_180_", StringComparison.Ordinal))
																{
																	// Substring(1) drops the leading "К". For example,
																	// root "К_2_180_07_001_000" gives
																	// "NP_NO_2_180_07_001_000.xsd".
																	schemaFileName = new StringBuilder().append("NP_NO").append(rootElement.Substring(1)).append(".xsd").toString();
																}
																else
																{
																	if (rootElement.Equals("Файл") && (upperName.StartsWith("NP_NO_", StringComparison.Ordinal) || upperName.StartsWith("IU_", StringComparison.Ordinal) || upperName.StartsWith("UVOT_ION_", StringComparison.Ordinal)))
																	{
																		NPNOFile4 npnoFile;
																		if (sourceFile != null)
																		{
																			npnoFile = new NPNOFile4(filename, sourceFile.getName(), mnsFormatCache);
																		}
																		else
																		{
																			npnoFile = new NPNOFile4(content, filename, mnsFormatCache);
																		}
																		xmlFile = npnoFile;
																		// A schema name is derived only when NPNOFile4 has
																		// none. For example, format version "4.02" gives
																		// "ЗАПРОСИНФУСЛ_4.02.xsd".
																		if (npnoFile.getSchemaFileName() == null || npnoFile.getSchemaFileName().Length == 0)
																		{
																			schemaFileName = new StringBuilder().append("ЗАПРОСИНФУСЛ_").append(formatVersion).append(".xsd").toString();
																		}
																	}
																	else
																	{
																		// Unrecognised files end here: the method returns
																		// null before anything is wired, so the caller must
																		// handle a null parser.
																		logger.logSystemError("Не удалось определить тип файла и загрузить соответствующую ему XSD-схему.");
																		return null;
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			// Reached by the root-only branches above, which chose a schema name but created no
			// parser.
			if (xmlFile == null)
			{
				if (sourceFile != null)
				{
					xmlFile = new MNSXMLFile(filename, mnsFormatCache);
				}
				else
				{
					xmlFile = new MNSXMLFile(content, mnsFormatCache);
				}
				xmlFile.setSchemaFileName(headerReader.getDefaultSchemaFileName());
			}
			xmlFile.setErrorLogger(logger);
			// The shared xsdCache passed in gets this call's logger, replacing whatever logger it
			// held before.
			xsdCache.setErrorLogger(logger);
			xmlFile.setXsdCache(xsdCache);
			xmlFile.setLogger(logger);
			xmlFile.hr = headerReader;
			// The override is applied last so that a branch-specific name wins over any default
			// set earlier, including the fallback's default.
			if (schemaFileName != null && schemaFileName.Length > 0)
			{
				xmlFile.setSchemaFileName(schemaFileName);
			}
			logger.addDiagMsg(new StringBuilder().append("Выбранный парсер: ").append(xmlFile.GetType().FullName).toString());
			return xmlFile;
		}
		public MNSXMLFileParserFactory()
		{
		}
	}
}
