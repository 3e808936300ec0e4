/*
 * Runs XML format checks from the command line, either on one document or, in test and benchmark
 * modes, on every matching file in a folder, and prints timings and totals. Two checking paths
 * exist: the static MNSFormatChecker in checker, which returns a list of errors, or an
 * MNSXMLFileParser driven by schema and format caches, whose verdict the logger collects. State is
 * shared through static fields: checker must be built before any folder scan or two-argument
 * checkFile call, and fileCnt and totalSize are reset by each scan and then read by its caller.
 * main sends standard output and error to two files before dispatching.
 */
using System;
using System.Collections.Generic;
using ikvm.extensions;
using java.io;
using java.lang;
using javax.xml.parsers;
using com.rennefen.mns.formatchecker.intf;
using com.rennefen.mns.formatchecker.test;
using com.rennefen.mns.xmlchecker;
using String = System.String;
using Exception = System.Exception;

namespace com.rennefen.mns.formatchecker{
public class MNSXMLChecker 
{
    public const String VERSION = "2.7.3";
    public const String XDESC = "XDesc";
    
    /// <summary>
    /// Set by every checkFile call so that log() writes to that call's logger; while it is null,
    /// log() discards messages.
    /// </summary>
    public static MNSXMLCheckerLoggerIntf staticLogger;

    /// <summary>
    /// Stays null until benchmark(), testfiles() or main's fallback branch constructs it.
    /// </summary>
    protected internal static MNSFormatChecker checker = null;
    /// <summary>
    /// Together with totalSize, reset at the start of each folder scan and read afterwards by the
    /// caller that prints the totals.
    /// </summary>
    protected internal static int fileCnt = 0;
    protected internal static long totalSize = 0;
    public static int jsOptimizationLevel = 9;

    public static String getVersion() {
        return VERSION;
    }


    public static void  log(String s) {
        if (staticLogger != null) staticLogger.addDiagMsg(s);
    }

    protected internal static void  checkFilesInFolder(String xDescFolder, String folder, XSDSchemaCache xsdCache) {
        checkFilesInFolder(xDescFolder, folder, xsdCache, false, false);
    }

    /// <summary>
    /// The folder argument is appended to ".", so "\\correct" becomes ".\correct" and "" becomes
    /// the working directory. Only files picked by one of the two branches are checked and added to
    /// the count and size. The flags are expectations: a result that contradicts them goes to
    /// standard error.
    /// </summary>
    protected internal static void  checkFilesInFolder(String xDescFolder, String folder, XSDSchemaCache xsdCache, bool shouldBeCorrect, bool shouldBeIncorrect) {
        bool shouldBeCor = shouldBeCorrect;
        bool shouldBeInc = shouldBeIncorrect;
        totalSize = 0;
        fileCnt = 0;
        java.io.File xdescDir = new java.io.File("." + folder);
        java.io.File[] filesInfolder = xdescDir.listFiles();
        for (int i = 0; i < filesInfolder.Length; i++) {
            java.io.File f2 = filesInfolder[i];
            string name = f2.getName();
            long length = f2.length();
            int r;
            // An .xml name longer than 20 characters takes the parser path. Any other name
            // starting with "o" or "a" in either case takes the checker path. An .xml name of 20
            // characters or fewer goes to the second test, so "a.xml" is checked by the checker.
            // Other files are skipped and not counted.
            if (name.ToLower().EndsWith(".xml") && name.Length > 20) {
                java.lang.System.@out.println("======= ПРОВЕРКА ФАЙЛА " + name + " размер " + length + " байт ======");
                SystemOutXMLCheckLogger outLogger = new SystemOutXMLCheckLogger();
                long time = java.lang.System.currentTimeMillis();
                // The boolean verdict is turned into r, with 1 for correct and 0 for incorrect,
                // for the expectation checks below. This path reads the format cache from checker,
                // so checker must already exist.
                r = checkFile(@"." + folder + @"\" + name, outLogger, xsdCache, checker.getSchemaCache())?1:0;
                long time2 = java.lang.System.currentTimeMillis();
                java.lang.System.@out.println("ВРЕМЯ ОБРАБОТКИ: " + (time2 - time) + "мс, результат: " + (r == 0?"ФАЙЛ НЕКОРРЕКТНЫЙ":"ФАЙЛ КОРРЕКТНЫЙ"));
            }
            else if (name.ToLower().StartsWith("o") || name.ToLower().StartsWith("a")) {
                java.lang.System.@out.println("======= ПРОВЕРКА ФАЙЛА " + name + " размер " + length + " байт ======");
                SystemOutXMLCheckLogger outLogger = new SystemOutXMLCheckLogger();
                long time = java.lang.System.currentTimeMillis();
                r = checkFile(@"." + folder + @"\" + name, outLogger)?1:0;
                long time2 = java.lang.System.currentTimeMillis();
                java.lang.System.@out.println("ВРЕМЯ ОБРАБОТКИ: " + (time2 - time) + "мс, результат: " + (r == 0?"ФАЙЛ НЕКОРРЕКТНЫЙ":"ФАЙЛ КОРРЕКТНЫЙ"));
            }
            else
                continue;

            if (shouldBeCor && r == 0) {
                java.lang.System.err.println("Файл " + name + ": отрицательный результат для корректного файла");
            }

            if (shouldBeInc && r != 0) {
                java.lang.System.err.println("Файл " + name + ": положительный результат для некорректного файла");
            }

            fileCnt++;
            totalSize += length;

        }
    }


    /// <summary>
    /// parse's return value is ignored. The verdict comes from whatever the logger recorded while
    /// the parser reported to it.
    /// </summary>
    protected internal static bool checkFile(String filename, MNSXMLCheckerLoggerIntf logger, XSDSchemaCache xsdCache, MNSFormatCache mnsFormatCache) {
        staticLogger = logger;


        log("Версия MNSXMLChecker: " + getVersion());

        MNSXMLFileParser parser = new MNSXMLFileParser(mnsFormatCache);
        parser.parse(filename, logger,xsdCache);
        return logger.isDocumentCorrect();
    }

    protected internal static bool checkFile(String filename, MNSXMLCheckerLoggerIntf logger) {
        staticLogger = logger;

        log("Версия MNSXMLChecker: " + getVersion());
        try {
            // Each returned error is logged at its line with column 0. The file counts as correct
            // only when the list is empty.
            java.util.List errors = checker.checkDocFile(filename);
            java.util.Iterator iter = errors.iterator();
            while (iter.hasNext()) {
                com.rennefen.mns.formatchecker.intf.IMNSFormatError e = (IMNSFormatError) iter.next();
                logger.logError(e.getErrorLine(), 0, e.getErrorDesc());
            }
            return errors.size() == 0;
        }
        catch (Exception e) {
            logger.logFatalError(0, 0, "Критическая ошибка: "+e.getMessage());
            return false;
        }
    }

    protected internal static void  testfiles(String xDescFolder, XSDSchemaCache xsdCache, String folder, String caption, bool shouldBeCorrect, bool shouldBeIncorrect) {
        bool shouldBeCor = shouldBeCorrect;
        bool shouldBeInc = shouldBeIncorrect;
        long time5 = java.lang.System.currentTimeMillis();

        java.lang.System.@out.println("######################################");
        java.lang.System.@out.println("########" + caption + "####################");
        java.lang.System.@out.println("######################################");
        // Prints the count and size from the static fields that this scan has just reset and
        // filled.
        checkFilesInFolder(xDescFolder, folder, xsdCache, shouldBeCor, shouldBeInc);
        long time6 = java.lang.System.currentTimeMillis();
        java.lang.System.@out.println("========================================================");
        java.lang.System.@out.println("ОБЩЕЕ ВРЕМЯ ОБРАБОТКИ: " + (time6 - time5) + "мс");
        java.lang.System.@out.println("КОЛИЧЕСТВО ФАЙЛОВ: " + fileCnt);
        java.lang.System.@out.println("ОБЩИЙ РАЗМЕР: " + totalSize);
        java.lang.System.@out.println("========================================================");
    }

    protected internal static void benchmark() {
        String schemaFolder = MNSXMLChecker.XDESC;
        java.lang.System.@out.println("#######ВЕРСИЯ 2.7.3################");
        XSDSchemaCache xsdCache = new XSDSchemaCache(schemaFolder);
        try {
            // If construction throws, the stack trace is printed and execution continues with
            // whatever checker held before.
            checker = new MNSFormatChecker(schemaFolder);
        }
        catch (Exception e) {
            e.printStackTrace();
        }
        MNSXMLFile.showStatsMode = true;

        // Scans the working directory twice with the same caches and checker, so the second pass
        // runs against loaded state. After each pass, heap total and free memory are printed, then
        // free memory again after a GC request.
        for (var iteration = 1; iteration <= 2; iteration++) {
            long time3 = java.lang.System.currentTimeMillis();
            java.lang.System.@out.println("######################################");
            java.lang.System.@out.println("########ПРОХОД №" + iteration + "####################");
            java.lang.System.@out.println("######################################");
            checkFilesInFolder(schemaFolder, "", xsdCache);
            long time4 = java.lang.System.currentTimeMillis();
            java.lang.System.@out.println("========================================================");
            java.lang.System.@out.println("ОБЩЕЕ ВРЕМЯ ОБРАБОТКИ: " + (time4 - time3) + "мс");
            java.lang.System.@out.println("КОЛИЧЕСТВО ФАЙЛОВ: " + fileCnt);
            java.lang.System.@out.println("ОБЩИЙ РАЗМЕР: " + totalSize);
            java.lang.System.@out.println("ВЫДЕЛЕНЫЙ ОБЪЕМ ПАМЯТИ (JVM HEAP SIZE):" + (Runtime.getRuntime().totalMemory() / 1024) + "КБ");
            java.lang.System.@out.println("ИЗ НИХ СВОБОДНО ПО ОКОНЧАНИИ:" + (Runtime.getRuntime().freeMemory() / 1024) + "КБ");
            java.lang.System.gc();
            java.lang.System.@out.println("СВОБОДНО ПОСЛЕ GC:" + (Runtime.getRuntime().freeMemory() / 1024) + "КБ");
            java.lang.System.@out.println("========================================================");
        }
    }
    protected internal static void  testfiles() {
        java.lang.System.@out.println("#######ВЕРСИЯ 2.7.3################");
        String schemaFolder = MNSXMLChecker.XDESC;
        XSDSchemaCache xsdCache = new XSDSchemaCache(schemaFolder);
        try {
            checker = new MNSFormatChecker(schemaFolder);
        }
        catch (Exception e) {
            e.printStackTrace();
        }

        MNSXMLFile.showStatsMode = true;

        // The "\\correct" folder is expected to hold only valid files and "\\incorrect" only
        // invalid ones. Any mismatch is reported on standard error.
        testfiles(schemaFolder, xsdCache, "\\correct", "КОРРЕКТНЫЕ", true, false);
        testfiles(schemaFolder, xsdCache, "\\incorrect", "НЕКОРРЕКТНЫЕ", false, true);
    }

    protected internal static void  testmasks()
    {
        java.lang.System.@out.println("#######ВЕРСИЯ 2.7.3################");
        long time5 = java.lang.System.currentTimeMillis();
        MNSFormatCache mnsFormatCache = new MNSFormatCache(MNSXMLChecker.XDESC);
        long time6 = java.lang.System.currentTimeMillis();
        java.lang.System.@out.println("ВРЕМЯ ЗАГРУЗКИ lifespan.xml: " + (time6 - time5) + "мс");

        fileCnt = 0;
        totalSize = 0;
        java.io.File xdescDir = new java.io.File(".");
        java.io.File[] filesInfolder = xdescDir.listFiles();
        for (int i = 0; i < filesInfolder.Length; i++) {
            java.io.File f = filesInfolder[i];
            String name = f.getName();
            // Only files whose name starts with "testmask" and ends with ".xml", in either case,
            // are run as mask test cases against the shared format cache.
            if (name.toLowerCase().endsWith(".xml") && name.toLowerCase().startsWith("testmask")) {
                long length = f.length();
                java.lang.System.@out.println("======= ЗАПУСК ПРОВЕРКИ МАСОК, ФАЙЛ " + name + " размер " + length + " байт ======");
                MaskCheckerTestCases tmc = new MaskCheckerTestCases(name, mnsFormatCache);
                tmc.test();
                fileCnt++;
                totalSize += length;
            }
        }
        time6 = java.lang.System.currentTimeMillis();
        java.lang.System.@out.println("========================================================");
        java.lang.System.@out.println("ОБЩЕЕ ВРЕМЯ ОБРАБОТКИ: " + (time6 - time5) + "мс");
        java.lang.System.@out.println("КОЛИЧЕСТВО ФАЙЛОВ: " + fileCnt);
        java.lang.System.@out.println("ОБЩИЙ РАЗМЕР: " + totalSize);
        java.lang.System.@out.println("========================================================");

    }

    public static void  main(String[] args) {
        MNSXMLScriptReader.isRunningOnServer = false;
        String operation = "";
        String userFilename = "user.err";
        String systemFilename = "sys.err";
        try{
            // Arguments are the operation, the user output file and the system output file. If
            // fewer are given, the indexing exception is swallowed and the remaining defaults stay
            // in place.
            operation = args[0];
            userFilename = args[1];
            systemFilename = args[2];
        }
        catch (Exception e){
        }
        // Checked before any output redirection, so the version is printed to the original console
        // and no output files are touched.
        if (operation.StartsWith("-ver")) {
            java.lang.System.@out.println("Версия: " + VERSION);
            return;
        }
        File userfile = new File(userFilename);
        File systemfile = new File(systemFilename);
        // Existing output files are deleted so each run starts with empty files.
        userfile.delete();
        systemfile.delete();
        try
        {
            // For a bare file name getParent returns null, so creating a File from it throws, and
            // the empty catch below lets the run continue.
            File file = new File(userfile.getParent());
            if (!file.exists()) {
                file.mkdirs();
            }
            file = new File(systemfile.getParent());
            if (!file.exists()) {
                file.mkdirs();
            }       
        }
        catch (Exception e)
        {
        }
        
        try {
            userfile.createNewFile();
            systemfile.createNewFile();
            // From here on, println output goes to the user file and stderr output goes to the
            // system file. This includes the expectation mismatches and stack traces.
            java.lang.System.setErr(new PrintStream(systemfile));
            java.lang.System.setOut(new PrintStream(userfile));
            
            // Keyword operations are tested before the ".xml" suffix test, so they take priority.
            // Any other value is treated as a document path.
            if (operation.Equals("")) {
                java.lang.System.err.println("Не заданы параметры командной строки!");
            } else if (operation.Equals("BENCHMARK")) {
                // x x не используется
                // запись вывода производится в файлы user.err  и sys.err
                MNSXMLChecker.benchmark();
            }
            else if (operation.Equals("TESTFILES")) {
                /// запуск через MNSXMLChecker TESTFILES x x
                /// x x - не используется
                MNSXMLChecker.testfiles();
            } else if (operation.Equals("TESTMASKS")) {
                /// запуск через MNSXMLChecker TESTMASKS x x
                /// x x - не используется

                MNSXMLChecker.testmasks();
            } else if (operation.ToLower().EndsWith(".xml")) {
                /// запись вывода производится в файлы user.err  и sys.err
                SystemOutXMLCheckLogger logger = new SystemOutXMLCheckLogger();
                XSDSchemaCache xsdCache = new XSDSchemaCache(MNSXMLChecker.XDESC);
                MNSFormatCache mnsFormatCache = new MNSFormatCache(MNSXMLChecker.XDESC);
                // Loads lifespan data into the format cache explicitly, which the folder scans do
                // not do.
                mnsFormatCache.loadLifespan();
                checkFile(operation, logger, xsdCache, mnsFormatCache);
            } else {
                /// запуск через MNSXMLChecker <path to xml-document>
                SystemOutXMLCheckLogger logger = new SystemOutXMLCheckLogger();
                checker = new MNSFormatChecker(MNSXMLChecker.XDESC);
                // The boolean result is not used here; the outcome appears only in the logger's
                // output.
                checkFile(operation, logger);
            }
        }
        catch (Exception e) {
            java.lang.System.@out.println("Критическая ошибка: " + e.getMessage());
            e.printStackTrace();
        }
    }

    }
}
