using System;
using Microsoft.CSharp;
using System.Data.SqlServerCe;
using Microsoft.Win32;
using System.ServiceModel;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Drawing;

namespace Courier.NET
{
    partial class CourierNETMainForm
    {


        private void InitializeToolBar()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CourierNETMainForm));
            this.истребованныеДокументыПоОписиToolStripMenuItem.Name = "истребованныеДокументыПоОписиToolStripMenuItem";
            this.истребованныеДокументыПоОписиToolStripMenuItem.Size = new System.Drawing.Size(355, 22);
            this.истребованныеДокументыПоОписиToolStripMenuItem.Tag = "IMPORTNP UT229 1165034";
            this.истребованныеДокументыПоОписиToolStripMenuItem.Text = "Опись истребованных документов";
            this.истребованныеДокументыПоОписиToolStripMenuItem.ToolTipText = "Истребованные налоговой счета-фактуры, книги покупок и продаж и т.д. (по ФЗ229)";
            // 
            // представлениеНПпоФЗ229ToolStripMenuItem
            // 
            this.представлениеНПпоФЗ229ToolStripMenuItem.Name = "представлениеНПпоФЗ229ToolStripMenuItem";
            this.представлениеНПпоФЗ229ToolStripMenuItem.Size = new System.Drawing.Size(355, 22);
            this.представлениеНПпоФЗ229ToolStripMenuItem.Tag = "IMPORTNP UT229";
            this.представлениеНПпоФЗ229ToolStripMenuItem.Text = "Представление НП (по ФЗ229)";
            // 
            // файлыРеестровToolStripMenuItem
            // 
            this.файлыРеестровToolStripMenuItem.Name = "файлыРеестровToolStripMenuItem";
            this.файлыРеестровToolStripMenuItem.Size = new System.Drawing.Size(355, 22);
            this.файлыРеестровToolStripMenuItem.Tag = "IMPORTNP UT229 REESTR";
            this.файлыРеестровToolStripMenuItem.Text = "Реестр документов (ст. 165НК)";
            // 
            // импортСведенийПФРРСВС2015ГодаToolStripMenuItem
            // 
            this.импортСведенийПФРРСВС2015ГодаToolStripMenuItem.Name = "импортСведенийПФРРСВС2015ГодаToolStripMenuItem";
            this.импортСведенийПФРРСВС2015ГодаToolStripMenuItem.Size = new System.Drawing.Size(355, 22);
            this.импортСведенийПФРРСВС2015ГодаToolStripMenuItem.Tag = "IMPORTPFR СведенияПФР сведения РСВ_2015";
            this.импортСведенийПФРРСВС2015ГодаToolStripMenuItem.Text = "Сведения ПФР РСВ-2 с 2014 года";
            // 
            // импортПачекРСВИИСРасчетПоСтраховымВзносамИИндивидуальныеСведенияToolStripMenuItem
            // 
            this.импортПачекРСВИИСРасчетПоСтраховымВзносамИИндивидуальныеСведенияToolStripMenuItem.Name = "импортПачекРСВИИСРасчетПоСтраховымВзносамИИндивидуальныеСведенияToolStripMenuItem";
            this.импортПачекРСВИИСРасчетПоСтраховымВзносамИИндивидуальныеСведенияToolStripMenuItem.Size = new System.Drawing.Size(355, 22);
            this.импортПачекРСВИИСРасчетПоСтраховымВзносамИИндивидуальныеСведенияToolStripMenuItem.Tag = "IMPORTPFR СведенияПФР сведения РСВ_2014";
            this.импортПачекРСВИИСРасчетПоСтраховымВзносамИИндивидуальныеСведенияToolStripMenuItem.Text = "Сведения ПФР РСВ с 2014 года";
            this.импортПачекРСВИИСРасчетПоСтраховымВзносамИИндивидуальныеСведенияToolStripMenuItem.ToolTipText = "Расчет по страховым взносам и Индивидуальные сведения за 2014 год";
            // 
            // импортПрочихРСВИСToolStripMenuItem
            // 
            this.импортПрочихРСВИСToolStripMenuItem.Name = "импортПрочихРСВИСToolStripMenuItem";
            this.импортПрочихРСВИСToolStripMenuItem.Size = new System.Drawing.Size(355, 22);
            this.импортПрочихРСВИСToolStripMenuItem.Tag = "IMPORTPFR СведенияПФР сведения РСВ";
            this.импортПрочихРСВИСToolStripMenuItem.Text = "Сведения РСВ и ИС ЗЛ 2010-2013гг";
            // 
            // импортФайловПФРToolStripMenuItem
            // 
            this.импортФайловПФРToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.сПВ1ToolStripMenuItem,
            this.сЗВКToolStripMenuItem,
            this.toolStripMenuItem40,
            this.иСЗЛ20022009ггToolStripMenuItem,
            this.иСЗЛ2001гToolStripMenuItem,
            this.иСЗЛ19972000ггToolStripMenuItem,
            this.toolStripMenuItem16,
            this.дСВ1ToolStripMenuItem,
            this.дСВ3ToolStripMenuItem,
            this.аДВToolStripMenuItem,
            this.toolStripMenuItem39,
            this.зВУКToolStripMenuItem,
            this.заявлениеОПереходеВНПФToolStripMenuItem});
            this.импортФайловПФРToolStripMenuItem.Name = "импортФайловПФРToolStripMenuItem";
            this.импортФайловПФРToolStripMenuItem.Size = new System.Drawing.Size(355, 22);
            this.импортФайловПФРToolStripMenuItem.Tag = "IMPORTPFR";
            this.импортФайловПФРToolStripMenuItem.Text = "Прочие файлы ПФР";
            // 
            // сПВ1ToolStripMenuItem
            // 
            this.сПВ1ToolStripMenuItem.Name = "сПВ1ToolStripMenuItem";
            this.сПВ1ToolStripMenuItem.Size = new System.Drawing.Size(241, 22);
            this.сПВ1ToolStripMenuItem.Tag = "IMPORT СведенияПФР сведения СПВ-1";
            this.сПВ1ToolStripMenuItem.Text = "СПВ-1 и СПВ-2";
            this.сПВ1ToolStripMenuItem.ToolTipText = "СПВ-1 (Сведения о страховых взносах и страховом стаже застрахованного лица)\nСПВ-2" +
    " (Сведения о страховом стаже застрахованного лица для установления трудовой пенс" +
    "ии)";
            // 
            // сЗВКToolStripMenuItem
            // 
            this.сЗВКToolStripMenuItem.Name = "сЗВКToolStripMenuItem";
            this.сЗВКToolStripMenuItem.Size = new System.Drawing.Size(241, 22);
            this.сЗВКToolStripMenuItem.Tag = "IMPORT СведенияПФР сведения СЗВ-К";
            this.сЗВКToolStripMenuItem.Text = "СЗВ-К";
            this.сЗВКToolStripMenuItem.ToolTipText = "Сведения о трудовом стаже застрахованного лица";
            // 
            // toolStripMenuItem40
            // 
            this.toolStripMenuItem40.Name = "toolStripMenuItem40";
            this.toolStripMenuItem40.Size = new System.Drawing.Size(238, 6);
            // 
            // иСЗЛ20022009ггToolStripMenuItem
            // 
            this.иСЗЛ20022009ггToolStripMenuItem.Name = "иСЗЛ20022009ггToolStripMenuItem";
            this.иСЗЛ20022009ггToolStripMenuItem.Size = new System.Drawing.Size(241, 22);
            this.иСЗЛ20022009ггToolStripMenuItem.Tag = "IMPORTPFR СведенияПФР сведения ИСЗЛ2002";
            this.иСЗЛ20022009ггToolStripMenuItem.Text = "ИС ЗЛ 2002-2009гг";
            this.иСЗЛ20022009ггToolStripMenuItem.ToolTipText = "Индивидуальные сведения о застрахованном лице с 2002г";
            // 
            // иСЗЛ2001гToolStripMenuItem
            // 
            this.иСЗЛ2001гToolStripMenuItem.Name = "иСЗЛ2001гToolStripMenuItem";
            this.иСЗЛ2001гToolStripMenuItem.Size = new System.Drawing.Size(241, 22);
            this.иСЗЛ2001гToolStripMenuItem.Tag = "IMPORTPFR СведенияПФР сведения ИСЗЛ2001";
            this.иСЗЛ2001гToolStripMenuItem.Text = "ИС ЗЛ 2001г";
            this.иСЗЛ2001гToolStripMenuItem.ToolTipText = "Индивидуальные сведения о застрахованном лице за 2001г";
            // 
            // иСЗЛ19972000ггToolStripMenuItem
            // 
            this.иСЗЛ19972000ггToolStripMenuItem.Name = "иСЗЛ19972000ггToolStripMenuItem";
            this.иСЗЛ19972000ггToolStripMenuItem.Size = new System.Drawing.Size(241, 22);
            this.иСЗЛ19972000ггToolStripMenuItem.Tag = "IMPORTPFR СведенияПФР сведения ИСЗЛ1997";
            this.иСЗЛ19972000ггToolStripMenuItem.Text = "ИС ЗЛ 1997-2000гг";
            this.иСЗЛ19972000ггToolStripMenuItem.ToolTipText = "Индивидуальные сведения о застрахованном лице до 2000г";
            // 
            // toolStripMenuItem16
            // 
            this.toolStripMenuItem16.Name = "toolStripMenuItem16";
            this.toolStripMenuItem16.Size = new System.Drawing.Size(238, 6);
            // 
            // дСВ1ToolStripMenuItem
            // 
            this.дСВ1ToolStripMenuItem.Name = "дСВ1ToolStripMenuItem";
            this.дСВ1ToolStripMenuItem.Size = new System.Drawing.Size(241, 22);
            this.дСВ1ToolStripMenuItem.Tag = "IMPORTPFR СведенияПФР сведения ДСВ-1";
            this.дСВ1ToolStripMenuItem.Text = "ДСВ-1";
            this.дСВ1ToolStripMenuItem.ToolTipText = "Заявление о добровольном вступлении в правоотношения в целях уплаты ДСВ";
            // 
            // дСВ3ToolStripMenuItem
            // 
            this.дСВ3ToolStripMenuItem.Name = "дСВ3ToolStripMenuItem";
            this.дСВ3ToolStripMenuItem.Size = new System.Drawing.Size(241, 22);
            this.дСВ3ToolStripMenuItem.Tag = "IMPORTPFR СведенияПФР сведения ДСВ-3";
            this.дСВ3ToolStripMenuItem.Text = "ДСВ-3";
            this.дСВ3ToolStripMenuItem.ToolTipText = "Реестр ДСВ работодатель";
            // 
            // аДВToolStripMenuItem
            // 
            this.аДВToolStripMenuItem.Name = "аДВToolStripMenuItem";
            this.аДВToolStripMenuItem.Size = new System.Drawing.Size(241, 22);
            this.аДВToolStripMenuItem.Tag = "IMPORT СведенияПФР сведения АДВ";
            this.аДВToolStripMenuItem.Text = "АДВ";
            this.аДВToolStripMenuItem.ToolTipText = "АДВ-1 Анкета застрахованного лица\nАДВ-2-Заявление об обмене\nАДВ-3 Заявление о дубл" +
    "икате";
            // 
            // toolStripMenuItem39
            // 
            this.toolStripMenuItem39.Name = "toolStripMenuItem39";
            this.toolStripMenuItem39.Size = new System.Drawing.Size(238, 6);
            // 
            // зВУКToolStripMenuItem
            // 
            this.зВУКToolStripMenuItem.Name = "зВУКToolStripMenuItem";
            this.зВУКToolStripMenuItem.Size = new System.Drawing.Size(241, 22);
            this.зВУКToolStripMenuItem.Tag = "IMPORT СведенияПФР сведения ЗВУК";
            this.зВУКToolStripMenuItem.Text = "ЗВУК (заявление о выборе УК)";
            this.зВУКToolStripMenuItem.ToolTipText = "Заявление о выборе управляющей компании";
            // 
            // заявлениеОПереходеВНПФToolStripMenuItem
            // 
            this.заявлениеОПереходеВНПФToolStripMenuItem.Name = "заявлениеОПереходеВНПФToolStripMenuItem";
            this.заявлениеОПереходеВНПФToolStripMenuItem.Size = new System.Drawing.Size(241, 22);
            this.заявлениеОПереходеВНПФToolStripMenuItem.Tag = "IMPORT СведенияПФР сведения ЗПФ";
            this.заявлениеОПереходеВНПФToolStripMenuItem.Text = "Заявление о переходе в НПФ";
            this.заявлениеОПереходеВНПФToolStripMenuItem.ToolTipText = "Заявление о переходе в НПФ";
            // 
            // файлыСтатистическойОтчетностиРосстатToolStripMenuItem
            // 
            this.файлыСтатистическойОтчетностиРосстатToolStripMenuItem.Name = "файлыСтатистическойОтчетностиРосстатToolStripMenuItem";
            this.файлыСтатистическойОтчетностиРосстатToolStripMenuItem.Size = new System.Drawing.Size(355, 22);
            this.файлыСтатистическойОтчетностиРосстатToolStripMenuItem.Tag = "IMPORTRS РОССТАТотчетСтат";
            this.файлыСтатистическойОтчетностиРосстатToolStripMenuItem.Text = "Статистическая отчетность (Росстат)";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(355, 22);
            this.toolStripMenuItem1.Tag = "IMPORTRS РОССТАТБухСтатОтч";
            this.toolStripMenuItem1.Text = "Бухгалтерская отчетность (Росстат)";
            // 
            // файлыФССФорма4ToolStripMenuItem
            // 
            this.файлыФССФорма4ToolStripMenuItem.Name = "файлыФССФорма4ToolStripMenuItem";
            this.файлыФССФорма4ToolStripMenuItem.Size = new System.Drawing.Size(355, 22);
            this.файлыФССФорма4ToolStripMenuItem.Tag = "IMPORTFSS ФСС Форма4";
            this.файлыФССФорма4ToolStripMenuItem.Text = "Форма 4";
            // 
            // форма4аToolStripMenuItem
            // 
            this.форма4аToolStripMenuItem.Name = "форма4аToolStripMenuItem";
            this.форма4аToolStripMenuItem.Size = new System.Drawing.Size(355, 22);
            this.форма4аToolStripMenuItem.Tag = "IMPORTFSS ФСС Форма4а";
            this.форма4аToolStripMenuItem.Text = "Форма 4а";
            // 
            // реестрЛистковНетрудоспособностиToolStripMenuItem
            // 
            this.реестрЛистковНетрудоспособностиToolStripMenuItem.Name = "реестрЛистковНетрудоспособностиToolStripMenuItem";
            this.реестрЛистковНетрудоспособностиToolStripMenuItem.Size = new System.Drawing.Size(355, 22);
            this.реестрЛистковНетрудоспособностиToolStripMenuItem.Tag = "IMPORTFSS ФСС РЛН";
            this.реестрЛистковНетрудоспособностиToolStripMenuItem.Text = "Реестр листков нетрудоспособности";
            // 
            // файлыСчетовфактурToolStripMenuItem
            // 
            this.файлыСчетовфактурToolStripMenuItem.Name = "файлыСчетовфактурToolStripMenuItem";
            this.файлыСчетовфактурToolStripMenuItem.Size = new System.Drawing.Size(355, 22);
            this.файлыСчетовфактурToolStripMenuItem.Tag = "IMPORTSF СФ ON_SFAKT";
            this.файлыСчетовфактурToolStripMenuItem.Text = "Счет-фактура";
            // 
            // файлыКСФToolStripMenuItem
            // 
            this.файлыКСФToolStripMenuItem.Name = "файлыКСФToolStripMenuItem";
            this.файлыКСФToolStripMenuItem.Size = new System.Drawing.Size(355, 22);
            this.файлыКСФToolStripMenuItem.Tag = "IMPORTSF СФ ON_KORSFAKT";
            this.файлыКСФToolStripMenuItem.Text = "Корректировочный Счет-Фактура";
            // 
            // неформализованныеДокументыВРамкахСФToolStripMenuItem
            // 
            this.неформализованныеДокументыВРамкахСФToolStripMenuItem.Name = "неформализованныеДокументыВРамкахСФToolStripMenuItem";
            this.неформализованныеДокументыВРамкахСФToolStripMenuItem.Size = new System.Drawing.Size(355, 22);
            this.неформализованныеДокументыВРамкахСФToolStripMenuItem.Tag = "IMPORTSF СФ UNFORMALIZEDDOC";
            this.неформализованныеДокументыВРамкахСФToolStripMenuItem.Text = "Неформализованные документы в рамках СФ";
            // 
            // уточнениеНаСчетФактуруToolStripMenuItem
            // 
            this.уточнениеНаСчетФактуруToolStripMenuItem.Name = "уточнениеНаСчетФактуруToolStripMenuItem";
            this.уточнениеНаСчетФактуруToolStripMenuItem.Size = new System.Drawing.Size(355, 22);
            this.уточнениеНаСчетФактуруToolStripMenuItem.Tag = "SF_REPEATREPET";
            this.уточнениеНаСчетФактуруToolStripMenuItem.Text = "Уточнение на Счет-Фактуру";
            // 
            // saveBtn
            // 
            this.saveBtn.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.сохранитьДокументToolStripMenuItem,
            this.сохранитьСЭЦПToolStripMenuItem,
            this.сохранитьСВложениямиToolStripMenuItem,
            this.сохранитьСЭЦПИВложениямиToolStripMenuItem,
            this.toolStripMenuItem28,
            this.сохранитьКонтейнерToolStripMenuItem});
            this.saveBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.saveBtn.Name = "saveBtn";
            this.saveBtn.Size = new System.Drawing.Size(81, 19);
            this.saveBtn.Tag = "SAVE";
            this.saveBtn.Text = "Сохранить";
            this.saveBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // сохранитьДокументToolStripMenuItem
            // 
            this.сохранитьДокументToolStripMenuItem.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.сохранитьДокументToolStripMenuItem.Name = "сохранитьДокументToolStripMenuItem";
            this.сохранитьДокументToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.S | System.Windows.Forms.Keys.Control)));
            this.сохранитьДокументToolStripMenuItem.Size = new System.Drawing.Size(244, 22);
            this.сохранитьДокументToolStripMenuItem.Tag = "SAVE";
            this.сохранитьДокументToolStripMenuItem.Text = "Сохранить документ";
            // 
            // сохранитьСЭЦПToolStripMenuItem
            // 
            this.сохранитьСЭЦПToolStripMenuItem.Name = "сохранитьСЭЦПToolStripMenuItem";
            this.сохранитьСЭЦПToolStripMenuItem.Size = new System.Drawing.Size(244, 22);
            this.сохранитьСЭЦПToolStripMenuItem.Tag = "SAVE WITHSIGN";
            this.сохранитьСЭЦПToolStripMenuItem.Text = "Сохранить с ЭП";
            this.сохранитьСЭЦПToolStripMenuItem.ToolTipText = "Сохранить основной документ и сопроводающие его ЭП  (при наличии)";
            // 
            // сохранитьСВложениямиToolStripMenuItem
            // 
            this.сохранитьСВложениямиToolStripMenuItem.Name = "сохранитьСВложениямиToolStripMenuItem";
            this.сохранитьСВложениямиToolStripMenuItem.Size = new System.Drawing.Size(244, 22);
            this.сохранитьСВложениямиToolStripMenuItem.Tag = "SAVE WITHATT";
            this.сохранитьСВложениямиToolStripMenuItem.Text = "Сохранить с вложениями";
            this.сохранитьСВложениямиToolStripMenuItem.ToolTipText = "Сохранить основной документ и сопроводающие его вложения (при наличии)";
            // 
            // сохранитьСЭЦПИВложениямиToolStripMenuItem
            // 
            this.сохранитьСЭЦПИВложениямиToolStripMenuItem.Name = "сохранитьСЭЦПИВложениямиToolStripMenuItem";
            this.сохранитьСЭЦПИВложениямиToolStripMenuItem.Size = new System.Drawing.Size(244, 22);
            this.сохранитьСЭЦПИВложениямиToolStripMenuItem.Tag = "SAVE WITHALL";
            this.сохранитьСЭЦПИВложениямиToolStripMenuItem.Text = "Сохранить с ЭП и вложениями";
            this.сохранитьСЭЦПИВложениямиToolStripMenuItem.ToolTipText = "Сохранить основной документ и сопроводающие его ЭП и вложения (включая ЭП под вло" +
    "жениями)";
            // 
            // toolStripMenuItem28
            // 
            this.toolStripMenuItem28.Name = "toolStripMenuItem28";
            this.toolStripMenuItem28.Size = new System.Drawing.Size(241, 6);
            // 
            // сохранитьКонтейнерToolStripMenuItem
            // 
            this.сохранитьКонтейнерToolStripMenuItem.Name = "сохранитьКонтейнерToolStripMenuItem";
            this.сохранитьКонтейнерToolStripMenuItem.Size = new System.Drawing.Size(244, 22);
            this.сохранитьКонтейнерToolStripMenuItem.Tag = "SAVE CONTAINER";
            this.сохранитьКонтейнерToolStripMenuItem.Text = "Сохранить контейнер";
            this.сохранитьКонтейнерToolStripMenuItem.ToolTipText = "Сохранить транспортный контейнер (необходимо лишь в диагностических целях)";
            // 
            // toolStripButton7
            // 
            this.toolStripButton7.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.открытьНаПросмотрToolStripMenuItem,
            this.вВидеТекстаToolStripMenuItem,
            this.toolStripMenuItem31,
            this.signInfoToolStripMenuItem});
            this.toolStripButton7.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton7.Name = "toolStripButton7";
            this.toolStripButton7.Size = new System.Drawing.Size(80, 19);
            this.toolStripButton7.Tag = "VIEW";
            this.toolStripButton7.Text = "Просмотр";
            this.toolStripButton7.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // открытьНаПросмотрToolStripMenuItem
            // 
            this.открытьНаПросмотрToolStripMenuItem.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.открытьНаПросмотрToolStripMenuItem.Name = "открытьНаПросмотрToolStripMenuItem";
            this.открытьНаПросмотрToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F3;
            this.открытьНаПросмотрToolStripMenuItem.Size = new System.Drawing.Size(334, 22);
            this.открытьНаПросмотрToolStripMenuItem.Tag = "VIEW";
            this.открытьНаПросмотрToolStripMenuItem.Text = "Открыть на просмотр";
            // 
            // вВидеТекстаToolStripMenuItem
            // 
            this.вВидеТекстаToolStripMenuItem.Name = "вВидеТекстаToolStripMenuItem";
            this.вВидеТекстаToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F3 | System.Windows.Forms.Keys.Control)));
            this.вВидеТекстаToolStripMenuItem.Size = new System.Drawing.Size(334, 22);
            this.вВидеТекстаToolStripMenuItem.Tag = "VIEW TEXT";
            this.вВидеТекстаToolStripMenuItem.Text = "В виде текста";
            this.вВидеТекстаToolStripMenuItem.ToolTipText = "Просмотреть документ в виде текста (если применимо)";
            // 
            // toolStripMenuItem31
            // 
            this.toolStripMenuItem31.Name = "toolStripMenuItem31";
            this.toolStripMenuItem31.Size = new System.Drawing.Size(331, 6);
            // 
            // signInfoToolStripMenuItem
            // 
            this.signInfoToolStripMenuItem.Name = "signInfoToolStripMenuItem";
            this.signInfoToolStripMenuItem.Size = new System.Drawing.Size(334, 22);
            this.signInfoToolStripMenuItem.Tag = "CHECK_SIGNATURES";
            this.signInfoToolStripMenuItem.Text = "Проверить ЭП и выдать сводную информацию";
            // 
            // toolStripButton17
            // 
            this.toolStripButton17.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.подтведитьРетроконверсиюToolStripMenuItem,
            this.отвергнутьРетроконверсиюToolStripMenuItem});
            this.toolStripButton17.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton17.Name = "toolStripButton17";
            this.toolStripButton17.Size = new System.Drawing.Size(54, 19);
            this.toolStripButton17.Tag = "REPLY";
            this.toolStripButton17.Text = "Ответ";
            this.toolStripButton17.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripButton17.ToolTipText = "Написать ответное письмо";
            // 
            // подтведитьРетроконверсиюToolStripMenuItem
            // 
            this.подтведитьРетроконверсиюToolStripMenuItem.Name = "подтведитьРетроконверсиюToolStripMenuItem";
            this.подтведитьРетроконверсиюToolStripMenuItem.Size = new System.Drawing.Size(241, 22);
            this.подтведитьРетроконверсиюToolStripMenuItem.Tag = "REPLY_RETRO_YES";
            this.подтведитьРетроконверсиюToolStripMenuItem.Text = "Подтвердить ретроконверсию";
            // 
            // отвергнутьРетроконверсиюToolStripMenuItem
            // 
            this.отвергнутьРетроконверсиюToolStripMenuItem.Name = "отвергнутьРетроконверсиюToolStripMenuItem";
            this.отвергнутьРетроконверсиюToolStripMenuItem.Size = new System.Drawing.Size(241, 22);
            this.отвергнутьРетроконверсиюToolStripMenuItem.Tag = "REPLY_RETRO_NO";
            this.отвергнутьРетроконверсиюToolStripMenuItem.Text = "Отвергнуть ретроконверсию";
            // 
            // toolStripButton9
            // 
            this.toolStripButton9.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.проверитьДокументToolStripMenuItem,
            this.проверитьНБОПрограммойТестерToolStripMenuItem,
            this.проверитьЭЦПToolStripMenuItem,
            this.проверитьКонтрагентовДляНДСToolStripMenuItem});
            this.toolStripButton9.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton9.Name = "toolStripButton9";
            this.toolStripButton9.Size = new System.Drawing.Size(77, 19);
            this.toolStripButton9.Tag = "CHECK";
            this.toolStripButton9.Text = "Проверка";
            this.toolStripButton9.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // проверитьДокументToolStripMenuItem
            // 
            this.проверитьДокументToolStripMenuItem.Name = "проверитьДокументToolStripMenuItem";
            this.проверитьДокументToolStripMenuItem.Size = new System.Drawing.Size(276, 22);
            this.проверитьДокументToolStripMenuItem.Tag = "CHECK";
            this.проверитьДокументToolStripMenuItem.Text = "Проверить документ";
            // 
            // проверитьНБОПрограммойТестерToolStripMenuItem
            // 
            this.проверитьНБОПрограммойТестерToolStripMenuItem.Name = "проверитьНБОПрограммойТестерToolStripMenuItem";
            this.проверитьНБОПрограммойТестерToolStripMenuItem.Size = new System.Drawing.Size(276, 22);
            this.проверитьНБОПрограммойТестерToolStripMenuItem.Tag = "CHECK_WITH_TESTER";
            this.проверитьНБОПрограммойТестерToolStripMenuItem.Text = "Проверить НБО программой Тестер";
            // 
            // проверитьЭЦПToolStripMenuItem
            // 
            this.проверитьЭЦПToolStripMenuItem.Name = "проверитьЭЦПToolStripMenuItem";
            this.проверитьЭЦПToolStripMenuItem.Size = new System.Drawing.Size(276, 22);
            this.проверитьЭЦПToolStripMenuItem.Tag = "CHECK_SIGNATURES";
            this.проверитьЭЦПToolStripMenuItem.Text = "Проверить ЭП";
            // 
            // проверитьКонтрагентовДляНДСToolStripMenuItem
            // 
            this.проверитьКонтрагентовДляНДСToolStripMenuItem.Name = "проверитьКонтрагентовДляНДСToolStripMenuItem";
            this.проверитьКонтрагентовДляНДСToolStripMenuItem.Size = new System.Drawing.Size(276, 22);
            this.проверитьКонтрагентовДляНДСToolStripMenuItem.Tag = "CHECK_NDS_CONTRAGENTS";
            this.проверитьКонтрагентовДляНДСToolStripMenuItem.Text = "Проверить контрагентов для НДС";
            // 
            // toolStripButton8
            // 
            this.toolStripButton8.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.редактироватьОписаниеToolStripMenuItem1});
            this.toolStripButton8.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton8.Name = "toolStripButton8";
            this.toolStripButton8.Size = new System.Drawing.Size(63, 19);
            this.toolStripButton8.Tag = "EDIT";
            this.toolStripButton8.Text = "Правка";
            this.toolStripButton8.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // редактироватьОписаниеToolStripMenuItem1
            // 
            this.редактироватьОписаниеToolStripMenuItem1.Name = "редактироватьОписаниеToolStripMenuItem1";
            this.редактироватьОписаниеToolStripMenuItem1.Size = new System.Drawing.Size(210, 22);
            this.редактироватьОписаниеToolStripMenuItem1.Tag = "EDIT DESC";
            this.редактироватьОписаниеToolStripMenuItem1.Text = "Редактировать описание";
            this.редактироватьОписаниеToolStripMenuItem1.ToolTipText = "Редактировать описание документа (там, где допустимо)";
            // 
            // toolStripButton10
            // 
            this.toolStripButton10.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton10.Name = "toolStripButton10";
            this.toolStripButton10.Size = new System.Drawing.Size(59, 19);
            this.toolStripButton10.Tag = "ATTACH";
            this.toolStripButton10.Text = "Вложить";
            this.toolStripButton10.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // toolStripSplitButton2
            // 
            this.toolStripSplitButton2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.подписатьДокументToolStripMenuItem,
            this.подписатьВсеToolStripMenuItem1,
            this.подписатьВсеКорректныеToolStripMenuItem1});
            this.toolStripSplitButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripSplitButton2.Name = "toolStripSplitButton2";
            this.toolStripSplitButton2.Size = new System.Drawing.Size(71, 19);
            this.toolStripSplitButton2.Tag = "SIGN";
            this.toolStripSplitButton2.Text = "Подпись";
            this.toolStripSplitButton2.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // подписатьДокументToolStripMenuItem
            // 
            this.подписатьДокументToolStripMenuItem.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.подписатьДокументToolStripMenuItem.Name = "подписатьДокументToolStripMenuItem";
            this.подписатьДокументToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F6;
            this.подписатьДокументToolStripMenuItem.Size = new System.Drawing.Size(302, 22);
            this.подписатьДокументToolStripMenuItem.Tag = "SIGN";
            this.подписатьДокументToolStripMenuItem.Text = "Подписать выбранные документы";
            // 
            // подписатьВсеToolStripMenuItem1
            // 
            this.подписатьВсеToolStripMenuItem1.Name = "подписатьВсеToolStripMenuItem1";
            this.подписатьВсеToolStripMenuItem1.ShortcutKeyDisplayString = "Ctrl-F6";
            this.подписатьВсеToolStripMenuItem1.Size = new System.Drawing.Size(302, 22);
            this.подписатьВсеToolStripMenuItem1.Tag = "SIGN ALL";
            this.подписатьВсеToolStripMenuItem1.Text = "Подписать все";
            this.подписатьВсеToolStripMenuItem1.ToolTipText = "Подписать все документы в текущем списке, к которым применима данная операция";
            // 
            // подписатьВсеКорректныеToolStripMenuItem1
            // 
            this.подписатьВсеКорректныеToolStripMenuItem1.Name = "подписатьВсеКорректныеToolStripMenuItem1";
            this.подписатьВсеКорректныеToolStripMenuItem1.ShortcutKeyDisplayString = "Shift-F6";
            this.подписатьВсеКорректныеToolStripMenuItem1.Size = new System.Drawing.Size(302, 22);
            this.подписатьВсеКорректныеToolStripMenuItem1.Tag = "SIGN ALLBYSTATE CHECKED,SIGNING";
            this.подписатьВсеКорректныеToolStripMenuItem1.Text = "Подписать все корректные";
            this.подписатьВсеКорректныеToolStripMenuItem1.ToolTipText = "Подписать все документы в текущем списке, которые не содержат ошибок (прошли ФЛК" +
    " либо не нуждаются в нем)";
            // 
            // toolStripSplitButton1
            // 
            this.toolStripSplitButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.отозватьВсеПодписиПодДокументомToolStripMenuItem,
            this.отозватьМоиПодписиToolStripMenuItem});
            this.toolStripSplitButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripSplitButton1.Name = "toolStripSplitButton1";
            this.toolStripSplitButton1.Size = new System.Drawing.Size(76, 19);
            this.toolStripSplitButton1.Tag = "UNSIGN";
            this.toolStripSplitButton1.Text = "Отзыв ЭП";
            this.toolStripSplitButton1.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // отозватьВсеПодписиПодДокументомToolStripMenuItem
            // 
            this.отозватьВсеПодписиПодДокументомToolStripMenuItem.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.отозватьВсеПодписиПодДокументомToolStripMenuItem.Name = "отозватьВсеПодписиПодДокументомToolStripMenuItem";
            this.отозватьВсеПодписиПодДокументомToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F6 | System.Windows.Forms.Keys.Alt)));
            this.отозватьВсеПодписиПодДокументомToolStripMenuItem.Size = new System.Drawing.Size(286, 22);
            this.отозватьВсеПодписиПодДокументомToolStripMenuItem.Tag = "UNSIGN";
            this.отозватьВсеПодписиПодДокументомToolStripMenuItem.Text = "Вернуть на редактирование";
            // 
            // отозватьМоиПодписиToolStripMenuItem
            // 
            this.отозватьМоиПодписиToolStripMenuItem.Name = "отозватьМоиПодписиToolStripMenuItem";
            this.отозватьМоиПодписиToolStripMenuItem.Size = new System.Drawing.Size(286, 22);
            this.отозватьМоиПодписиToolStripMenuItem.Tag = "";
            this.отозватьМоиПодписиToolStripMenuItem.Text = "Отозвать мои подписи";
            this.отозватьМоиПодписиToolStripMenuItem.ToolTipText = "Отозвать только подписи текущего пользователя (не всегда применимо)";
            this.отозватьМоиПодписиToolStripMenuItem.Visible = false;
            // 
            // toolStripDropDownButton2
            // 
            this.toolStripDropDownButton2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.зашифроватьИПодготовитьКОтправкеToolStripMenuItem,
            this.шифроватьВсеToolStripMenuItem,
            this.отозватьПодписиToolStripMenuItem});
            this.toolStripDropDownButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButton2.Name = "toolStripDropDownButton2";
            this.toolStripDropDownButton2.Size = new System.Drawing.Size(96, 19);
            this.toolStripDropDownButton2.Tag = "CRYPT";
            this.toolStripDropDownButton2.Text = "Шифрование";
            this.toolStripDropDownButton2.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // зашифроватьИПодготовитьКОтправкеToolStripMenuItem
            // 
            this.зашифроватьИПодготовитьКОтправкеToolStripMenuItem.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.зашифроватьИПодготовитьКОтправкеToolStripMenuItem.Name = "зашифроватьИПодготовитьКОтправкеToolStripMenuItem";
            this.зашифроватьИПодготовитьКОтправкеToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F7;
            this.зашифроватьИПодготовитьКОтправкеToolStripMenuItem.Size = new System.Drawing.Size(349, 22);
            this.зашифроватьИПодготовитьКОтправкеToolStripMenuItem.Tag = "CRYPT";
            this.зашифроватьИПодготовитьКОтправкеToolStripMenuItem.Text = "Зашифровать выбранные документы";
            // 
            // шифроватьВсеToolStripMenuItem
            // 
            this.шифроватьВсеToolStripMenuItem.Name = "шифроватьВсеToolStripMenuItem";
            this.шифроватьВсеToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F7 | System.Windows.Forms.Keys.Control)));
            this.шифроватьВсеToolStripMenuItem.Size = new System.Drawing.Size(349, 22);
            this.шифроватьВсеToolStripMenuItem.Tag = "CRYPT ALL";
            this.шифроватьВсеToolStripMenuItem.Text = "Зашифровать все";
            this.шифроватьВсеToolStripMenuItem.ToolTipText = "Подготовить к отправке все документы в текущем списке, к которым применима данная" +
    " операция";
            // 
            // отозватьПодписиToolStripMenuItem
            // 
            this.отозватьПодписиToolStripMenuItem.Name = "отозватьПодписиToolStripMenuItem";
            this.отозватьПодписиToolStripMenuItem.ShortcutKeyDisplayString = "Alt-F6";
            this.отозватьПодписиToolStripMenuItem.Size = new System.Drawing.Size(349, 22);
            this.отозватьПодписиToolStripMenuItem.Tag = "UNSIGN";
            this.отозватьПодписиToolStripMenuItem.Text = "Вернуть на редактирование";
            // 
            // toolStripButton14
            // 
            this.toolStripButton14.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton14.Name = "toolStripButton14";
            this.toolStripButton14.Size = new System.Drawing.Size(97, 19);
            this.toolStripButton14.Tag = "PROCESS_AGAIN";
            this.toolStripButton14.Text = "Переобработка";
            this.toolStripButton14.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // toolStripButton15
            // 
            this.toolStripButton15.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton15.Name = "toolStripButton15";
            this.toolStripButton15.Size = new System.Drawing.Size(63, 19);
            this.toolStripButton15.Tag = "PURGE";
            this.toolStripButton15.Text = "Удаление";
            this.toolStripButton15.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // toolStripButton4
            // 
            this.toolStripButton4.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton4.Name = "toolStripButton4";
            this.toolStripButton4.Size = new System.Drawing.Size(63, 19);
            this.toolStripButton4.Tag = "DELETE";
            this.toolStripButton4.Text = "Удаление";
            this.toolStripButton4.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // toolStripButton13
            // 
            this.toolStripButton13.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton13.Name = "toolStripButton13";
            this.toolStripButton13.Size = new System.Drawing.Size(101, 19);
            this.toolStripButton13.Tag = "UNDELETE";
            this.toolStripButton13.Text = "Восстановление";
            this.toolStripButton13.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripButton13.ToolTipText = "Восстановить из корзины";
            // 
            // toolStripButton19
            // 
            this.toolStripButton19.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton19.Name = "toolStripButton19";
            this.toolStripButton19.Size = new System.Drawing.Size(80, 19);
            this.toolStripButton19.Tag = "SVERKA_ACCEPT_INVITATION";
            this.toolStripButton19.Text = "Согласиться";
            this.toolStripButton19.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // toolStripButton18
            // 
            this.toolStripButton18.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton18.Name = "toolStripButton18";
            this.toolStripButton18.Size = new System.Drawing.Size(71, 19);
            this.toolStripButton18.Tag = "SVERKA_DECLINE_INVITATION";
            this.toolStripButton18.Text = "Отказаться";
            this.toolStripButton18.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new System.Drawing.Size(133, 19);
            this.toolStripButton2.Tag = "CREATE_INVITE_TO_SVERKA";
            this.toolStripButton2.Text = "Создать приглашение";
            this.toolStripButton2.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // toolStripButton20
            // 
            this.toolStripButton20.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton20.Name = "toolStripButton20";
            this.toolStripButton20.Size = new System.Drawing.Size(104, 19);
            this.toolStripButton20.Tag = "CREATE_VYPISKA";
            this.toolStripButton20.Text = "Создать выписку";
            this.toolStripButton20.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(116, 19);
            this.toolStripButton1.Tag = "SVERKA_PROCESS";
            this.toolStripButton1.Text = "Произвести сверку";
            this.toolStripButton1.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 23);
            // 
            // toolStripDropDownButton3
            // 
            this.toolStripDropDownButton3.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.обменятьсяФайламиToolStripMenuItem,
            this.обменСообщениямиПоВсемToolStripMenuItem,
            this.открытьПорталФССличныйКабинетToolStripMenuItem,
            this.toolStripMenuItem4,
            this.отправитьToolStripMenuItem,
            this.принятьToolStripMenuItem});
            this.toolStripDropDownButton3.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButton3.Name = "toolStripDropDownButton3";
            this.toolStripDropDownButton3.Size = new System.Drawing.Size(57, 19);
            this.toolStripDropDownButton3.Tag = "MAIL";
            this.toolStripDropDownButton3.Text = "Почта";
            this.toolStripDropDownButton3.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // обменятьсяФайламиToolStripMenuItem
            // 
            this.обменятьсяФайламиToolStripMenuItem.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.обменятьсяФайламиToolStripMenuItem.Name = "обменятьсяФайламиToolStripMenuItem";
            this.обменятьсяФайламиToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F9;
            this.обменятьсяФайламиToolStripMenuItem.Size = new System.Drawing.Size(382, 22);
            this.обменятьсяФайламиToolStripMenuItem.Tag = "MAIL";
            this.обменятьсяФайламиToolStripMenuItem.Text = "Обменяться сообщениями";
            // 
            // обменСообщениямиПоВсемToolStripMenuItem
            // 
            this.обменСообщениямиПоВсемToolStripMenuItem.Name = "обменСообщениямиПоВсемToolStripMenuItem";
            this.обменСообщениямиПоВсемToolStripMenuItem.ShortcutKeyDisplayString = "Alt-F9";
            this.обменСообщениямиПоВсемToolStripMenuItem.Size = new System.Drawing.Size(382, 22);
            this.обменСообщениямиПоВсемToolStripMenuItem.Tag = "MAIL ALL";
            this.обменСообщениямиПоВсемToolStripMenuItem.Text = "Обмен сообщениями по всем учетным записям";
            this.обменСообщениямиПоВсемToolStripMenuItem.ToolTipText = "Обменяться сообщениями по всем учетным записям, доступным данному пользователю";
            // 
            // открытьПорталФССличныйКабинетToolStripMenuItem
            // 
            this.открытьПорталФССличныйКабинетToolStripMenuItem.Name = "открытьПорталФССличныйКабинетToolStripMenuItem";
            this.открытьПорталФССличныйКабинетToolStripMenuItem.Size = new System.Drawing.Size(382, 22);
            this.открытьПорталФССличныйКабинетToolStripMenuItem.Tag = "FSS_ONLINEREPORT";
            this.открытьПорталФССличныйКабинетToolStripMenuItem.Text = "Открыть Портал ФСС (личный кабинет)";
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(379, 6);
            // 
            // отправитьToolStripMenuItem
            // 
            this.отправитьToolStripMenuItem.Name = "отправитьToolStripMenuItem";
            this.отправитьToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F9 | System.Windows.Forms.Keys.Control)));
            this.отправитьToolStripMenuItem.Size = new System.Drawing.Size(382, 22);
            this.отправитьToolStripMenuItem.Tag = "MAIL SEND";
            this.отправитьToolStripMenuItem.Text = "Отправить сообщения";
            this.отправитьToolStripMenuItem.ToolTipText = "Отправить сообщения на сервер обмена";
            // 
            // принятьToolStripMenuItem
            // 
            this.принятьToolStripMenuItem.Name = "принятьToolStripMenuItem";
            this.принятьToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F9 | System.Windows.Forms.Keys.Shift)));
            this.принятьToolStripMenuItem.Size = new System.Drawing.Size(382, 22);
            this.принятьToolStripMenuItem.Tag = "MAIL RECEIVE";
            this.принятьToolStripMenuItem.Text = "Принять сообщения";
            this.принятьToolStripMenuItem.ToolTipText = "Принять входящие сообщения с сервера обмена";
            // 
            // FilterBtn
            // 
            this.FilterBtn.Checked = true;
            this.FilterBtn.CheckOnClick = true;
            this.FilterBtn.CheckState = System.Windows.Forms.CheckState.Checked;
            this.FilterBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.FilterBtn.Name = "FilterBtn";
            this.FilterBtn.Size = new System.Drawing.Size(52, 19);
            this.FilterBtn.Tag = "FIND";
            this.FilterBtn.Text = "Фильтр";
            this.FilterBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.FilterBtn.Click += new System.EventHandler(this.toolStripButton2_Click);
            // 
            // RunUtilsBtn
            // 
            this.RunUtilsBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.RunUtilsBtn.Name = "RunUtilsBtn";
            this.RunUtilsBtn.Size = new System.Drawing.Size(95, 19);
            this.RunUtilsBtn.Tag = "RUN_UTIL";
            this.RunUtilsBtn.Text = "Приложения";
            this.RunUtilsBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.RunUtilsBtn.ToolTipText = "Справочники";
            // 
            // referenceSplitButton
            // 
            this.referenceSplitButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.referenceSplitButton.Name = "referenceSplitButton";
            this.referenceSplitButton.Size = new System.Drawing.Size(98, 19);
            this.referenceSplitButton.Tag = "REFERENCE";
            this.referenceSplitButton.Text = "Справочники";
            this.referenceSplitButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.referenceSplitButton.ToolTipText = "Справочники";
            // 
            // toolStripButton3
            // 
            this.toolStripButton3.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.страницаОтчетовToolStripMenuItem1,
            this.текущийСписокКакОтчетExcelToolStripMenuItem,
            this.ddToolStripMenuItem,
            this.ddToolStripMenuItem1});
            this.toolStripButton3.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton3.Name = "toolStripButton3";
            this.toolStripButton3.Size = new System.Drawing.Size(64, 19);
            this.toolStripButton3.Tag = "REPORTS";
            this.toolStripButton3.Text = "Отчеты";
            this.toolStripButton3.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // страницаОтчетовToolStripMenuItem1
            // 
            this.страницаОтчетовToolStripMenuItem1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.страницаОтчетовToolStripMenuItem1.Name = "страницаОтчетовToolStripMenuItem1";
            this.страницаОтчетовToolStripMenuItem1.ShortcutKeys = System.Windows.Forms.Keys.F10;
            this.страницаОтчетовToolStripMenuItem1.Size = new System.Drawing.Size(309, 22);
            this.страницаОтчетовToolStripMenuItem1.Tag = "REPORTS";
            this.страницаОтчетовToolStripMenuItem1.Text = "Страница отчетов";
            // 
            // текущийСписокКакОтчетExcelToolStripMenuItem
            // 
            this.текущийСписокКакОтчетExcelToolStripMenuItem.Name = "текущийСписокКакОтчетExcelToolStripMenuItem";
            this.текущийСписокКакОтчетExcelToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F10 | System.Windows.Forms.Keys.Control)));
            this.текущийСписокКакОтчетExcelToolStripMenuItem.Size = new System.Drawing.Size(309, 22);
            this.текущийСписокКакОтчетExcelToolStripMenuItem.Tag = "QUICK_REPORT CURRENTLIST EXCEL";
            this.текущийСписокКакОтчетExcelToolStripMenuItem.Text = "Текущий список как отчет (Excel)";
            // 
            // ddToolStripMenuItem
            // 
            this.ddToolStripMenuItem.Name = "ddToolStripMenuItem";
            this.ddToolStripMenuItem.Size = new System.Drawing.Size(309, 22);
            this.ddToolStripMenuItem.Tag = "QUICK_REPORT CURRENTLIST HTML";
            this.ddToolStripMenuItem.Text = "Текущий список как отчет (HTML)";
            // 
            // ddToolStripMenuItem1
            // 
            this.ddToolStripMenuItem1.Name = "ddToolStripMenuItem1";
            this.ddToolStripMenuItem1.Size = new System.Drawing.Size(309, 22);
            this.ddToolStripMenuItem1.Tag = "QUICK_REPORT CURRENTLIST CSV";
            this.ddToolStripMenuItem1.Text = "Текущий список как отчет (CSV)";
            // 
            // toolStripButton5
            // 
            this.toolStripButton5.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.страницаНастроекToolStripMenuItem,
            this.настройкиМоейОрганизацииToolStripMenuItem,
            this.утилитыToolStripMenuItem1,
            this.удаленноеСоединениедозвонToolStripMenuItem,
            this.toolStripMenuItem23,
            this.панельНастроекCryptoProToolStripMenuItem2,
            this.хранилищаСертификатовmmcToolStripMenuItem,
            this.toolStripMenuItem24,
            this.информацияОСистемеToolStripMenuItem1});
            this.toolStripButton5.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton5.Name = "toolStripButton5";
            this.toolStripButton5.Size = new System.Drawing.Size(83, 19);
            this.toolStripButton5.Tag = "SETTINGS";
            this.toolStripButton5.Text = "Настройки";
            this.toolStripButton5.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // страницаНастроекToolStripMenuItem
            // 
            this.страницаНастроекToolStripMenuItem.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.страницаНастроекToolStripMenuItem.Name = "страницаНастроекToolStripMenuItem";
            this.страницаНастроекToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F12;
            this.страницаНастроекToolStripMenuItem.Size = new System.Drawing.Size(258, 22);
            this.страницаНастроекToolStripMenuItem.Tag = "SETTINGS";
            this.страницаНастроекToolStripMenuItem.Text = "Страница настроек";
            // 
            // настройкиМоейОрганизацииToolStripMenuItem
            // 
            this.настройкиМоейОрганизацииToolStripMenuItem.Name = "настройкиМоейОрганизацииToolStripMenuItem";
            this.настройкиМоейОрганизацииToolStripMenuItem.Size = new System.Drawing.Size(258, 22);
            this.настройкиМоейОрганизацииToolStripMenuItem.Text = "Настройки Моей организации";
            this.настройкиМоейОрганизацииToolStripMenuItem.Click += new System.EventHandler(this.настройкиМоейОрганизацииToolStripMenuItem_Click);
            // 
            // утилитыToolStripMenuItem1
            // 
            this.утилитыToolStripMenuItem1.Name = "утилитыToolStripMenuItem1";
            this.утилитыToolStripMenuItem1.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F12 | System.Windows.Forms.Keys.Shift)));
            this.утилитыToolStripMenuItem1.Size = new System.Drawing.Size(258, 22);
            this.утилитыToolStripMenuItem1.Tag = "UTILS";
            this.утилитыToolStripMenuItem1.Text = "Утилиты";
            // 
            // удаленноеСоединениедозвонToolStripMenuItem
            // 
            this.удаленноеСоединениедозвонToolStripMenuItem.Name = "удаленноеСоединениедозвонToolStripMenuItem";
            this.удаленноеСоединениедозвонToolStripMenuItem.Size = new System.Drawing.Size(258, 22);
            this.удаленноеСоединениедозвонToolStripMenuItem.Text = "Удаленное соединение (дозвон)";
            this.удаленноеСоединениедозвонToolStripMenuItem.Click += new System.EventHandler(this.RASLabel_Click);
            // 
            // toolStripMenuItem23
            // 
            this.toolStripMenuItem23.Name = "toolStripMenuItem23";
            this.toolStripMenuItem23.Size = new System.Drawing.Size(255, 6);
            // 
            // панельНастроекCryptoProToolStripMenuItem2
            // 
            this.панельНастроекCryptoProToolStripMenuItem2.Name = "панельНастроекCryptoProToolStripMenuItem2";
            this.панельНастроекCryptoProToolStripMenuItem2.Size = new System.Drawing.Size(258, 22);
            this.панельНастроекCryptoProToolStripMenuItem2.Text = "Панель настроек Crypto Pro";
            this.панельНастроекCryptoProToolStripMenuItem2.Click += new System.EventHandler(this.CryptoProLabel_Click);
            // 
            // хранилищаСертификатовmmcToolStripMenuItem
            // 
            this.хранилищаСертификатовmmcToolStripMenuItem.Name = "хранилищаСертификатовmmcToolStripMenuItem";
            this.хранилищаСертификатовmmcToolStripMenuItem.Size = new System.Drawing.Size(258, 22);
            this.хранилищаСертификатовmmcToolStripMenuItem.Text = "Хранилища сертификатов (mmc)";
            this.хранилищаСертификатовmmcToolStripMenuItem.Click += new System.EventHandler(this.консольMmcхранилищаСертификатовToolStripMenuItem_Click);
            // 
            // toolStripMenuItem24
            // 
            this.toolStripMenuItem24.Name = "toolStripMenuItem24";
            this.toolStripMenuItem24.Size = new System.Drawing.Size(255, 6);
            // 
            // информацияОСистемеToolStripMenuItem1
            // 
            this.информацияОСистемеToolStripMenuItem1.Name = "информацияОСистемеToolStripMenuItem1";
            this.информацияОСистемеToolStripMenuItem1.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F1 | System.Windows.Forms.Keys.Control)));
            this.информацияОСистемеToolStripMenuItem1.Size = new System.Drawing.Size(258, 22);
            this.информацияОСистемеToolStripMenuItem1.Text = "Информация о системе";
            this.информацияОСистемеToolStripMenuItem1.Click += new System.EventHandler(this.DotNetVersLabel_Click);
            // 
            // toolStripButton12
            // 
            this.toolStripButton12.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.проверкаИЗагрузкаОбновленийOnlineToolStripMenuItem,
            this.установитьЗакачанныеОбновленияToolStripMenuItem,
            this.резервноеКопированиеToolStripMenuItem,
            this.импортОбновленияToolStripMenuItem});
            this.toolStripButton12.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton12.Name = "toolStripButton12";
            this.toolStripButton12.Size = new System.Drawing.Size(92, 19);
            this.toolStripButton12.Tag = "UPDATE";
            this.toolStripButton12.Text = "Обновления";
            this.toolStripButton12.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // проверкаИЗагрузкаОбновленийOnlineToolStripMenuItem
            // 
            this.проверкаИЗагрузкаОбновленийOnlineToolStripMenuItem.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.проверкаИЗагрузкаОбновленийOnlineToolStripMenuItem.Name = "проверкаИЗагрузкаОбновленийOnlineToolStripMenuItem";
            this.проверкаИЗагрузкаОбновленийOnlineToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F11;
            this.проверкаИЗагрузкаОбновленийOnlineToolStripMenuItem.Size = new System.Drawing.Size(332, 22);
            this.проверкаИЗагрузкаОбновленийOnlineToolStripMenuItem.Tag = "UPDATE";
            this.проверкаИЗагрузкаОбновленийOnlineToolStripMenuItem.Text = "Проверка и загрузка обновлений Online";
            // 
            // установитьЗакачанныеОбновленияToolStripMenuItem
            // 
            this.установитьЗакачанныеОбновленияToolStripMenuItem.Name = "установитьЗакачанныеОбновленияToolStripMenuItem";
            this.установитьЗакачанныеОбновленияToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F11 | System.Windows.Forms.Keys.Control)));
            this.установитьЗакачанныеОбновленияToolStripMenuItem.Size = new System.Drawing.Size(332, 22);
            this.установитьЗакачанныеОбновленияToolStripMenuItem.Tag = "";
            this.установитьЗакачанныеОбновленияToolStripMenuItem.Text = "Установить полученные обновления";
            this.установитьЗакачанныеОбновленияToolStripMenuItem.Click += new System.EventHandler(this.установитьЗакачанныеОбновленияToolStripMenuItem_Click);
            // 
            // резервноеКопированиеToolStripMenuItem
            // 
            this.резервноеКопированиеToolStripMenuItem.Name = "резервноеКопированиеToolStripMenuItem";
            this.резервноеКопированиеToolStripMenuItem.Size = new System.Drawing.Size(332, 22);
            this.резервноеКопированиеToolStripMenuItem.Text = "Резервное копирование и обслуживание";
            this.резервноеКопированиеToolStripMenuItem.Click += new System.EventHandler(this.резервноеКопированиеToolStripMenuItem_Click);
            // 
            // импортОбновленияToolStripMenuItem
            // 
            this.импортОбновленияToolStripMenuItem.Name = "импортОбновленияToolStripMenuItem";
            this.импортОбновленияToolStripMenuItem.Size = new System.Drawing.Size(332, 22);
            this.импортОбновленияToolStripMenuItem.Text = "Импорт файлов обновлений";
            this.импортОбновленияToolStripMenuItem.Click += new System.EventHandler(this.импортОбновленияToolStripMenuItem_Click);
            // 
            // toolStripButton6
            // 
            this.toolStripButton6.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.помощьToolStripMenuItem1,
            this.помощьOnlineверсияToolStripMenuItem,
            this.fAQТипичныеПроблемыИИхРешениеToolStripMenuItem1,
            this.toolStripMenuItem32,
            this.сделатьСнимокЭкранаДляСлужбыПоддержкиToolStripMenuItem,
            this.launchTeamViewerQSToolStripMenuItem,
            this.openLogsToolStripMenuItem,
            this.toolStripMenuItem13,
            this.оПрограммеToolStripMenuItem});
            this.toolStripButton6.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton6.Name = "toolStripButton6";
            this.toolStripButton6.Size = new System.Drawing.Size(72, 19);
            this.toolStripButton6.Tag = "HELP";
            this.toolStripButton6.Text = "Помощь";
            this.toolStripButton6.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // помощьToolStripMenuItem1
            // 
            this.помощьToolStripMenuItem1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.помощьToolStripMenuItem1.Name = "помощьToolStripMenuItem1";
            this.помощьToolStripMenuItem1.ShortcutKeys = System.Windows.Forms.Keys.F1;
            this.помощьToolStripMenuItem1.Size = new System.Drawing.Size(341, 22);
            this.помощьToolStripMenuItem1.Tag = "HELP";
            this.помощьToolStripMenuItem1.Text = "Справка";
            // 
            // помощьOnlineверсияToolStripMenuItem
            // 
            this.помощьOnlineверсияToolStripMenuItem.Name = "помощьOnlineверсияToolStripMenuItem";
            this.помощьOnlineверсияToolStripMenuItem.Size = new System.Drawing.Size(341, 22);
            this.помощьOnlineверсияToolStripMenuItem.Tag = "HELP ONLINE";
            this.помощьOnlineверсияToolStripMenuItem.Text = "Справка Online-версия";
            this.помощьOnlineверсияToolStripMenuItem.ToolTipText = "Онлайн-версия справки (может быть более новой, но требует доступа в Интернет)";
            // 
            // fAQТипичныеПроблемыИИхРешениеToolStripMenuItem1
            // 
            this.fAQТипичныеПроблемыИИхРешениеToolStripMenuItem1.Name = "fAQТипичныеПроблемыИИхРешениеToolStripMenuItem1";
            this.fAQТипичныеПроблемыИИхРешениеToolStripMenuItem1.Size = new System.Drawing.Size(341, 22);
            this.fAQТипичныеПроблемыИИхРешениеToolStripMenuItem1.Tag = "HELP FAQ";
            this.fAQТипичныеПроблемыИИхРешениеToolStripMenuItem1.Text = "Online FAQ - типичные проблемы и их решение";
            this.fAQТипичныеПроблемыИИхРешениеToolStripMenuItem1.ToolTipText = "Прежде чем задавать вопрос Техподдержке, пожалуйста, ознакомьтесь с этим разделом" +
    "!";
            // 
            // toolStripMenuItem32
            // 
            this.toolStripMenuItem32.Name = "toolStripMenuItem32";
            this.toolStripMenuItem32.Size = new System.Drawing.Size(338, 6);
            // 
            // сделатьСнимокЭкранаДляСлужбыПоддержкиToolStripMenuItem
            // 
            this.сделатьСнимокЭкранаДляСлужбыПоддержкиToolStripMenuItem.Name = "сделатьСнимокЭкранаДляСлужбыПоддержкиToolStripMenuItem";
            this.сделатьСнимокЭкранаДляСлужбыПоддержкиToolStripMenuItem.Size = new System.Drawing.Size(341, 22);
            this.сделатьСнимокЭкранаДляСлужбыПоддержкиToolStripMenuItem.Text = "Сделать снимок экрана для Службы Поддержки";
            this.сделатьСнимокЭкранаДляСлужбыПоддержкиToolStripMenuItem.Click += new System.EventHandler(this.сделатьСнимокЭкранаДляСлужбыПоддержкиToolStripMenuItem_Click);
            // 
            // launchTeamViewerQSToolStripMenuItem
            // 
            this.launchTeamViewerQSToolStripMenuItem.Name = "launchTeamViewerQSToolStripMenuItem";
            this.launchTeamViewerQSToolStripMenuItem.Size = new System.Drawing.Size(341, 22);
            this.launchTeamViewerQSToolStripMenuItem.Text = "Запуск TeamViewer QS";
            this.launchTeamViewerQSToolStripMenuItem.ToolTipText = "Запуск утилиты TeamViewer (средство удаленного управления для дистанционной технич" +
    "еской поддержки)";
            this.launchTeamViewerQSToolStripMenuItem.Visible = false;
            this.launchTeamViewerQSToolStripMenuItem.Click += new System.EventHandler(this.launchTeamViewerQSStripMenuItem_Click);
            // 
            // openLogsToolStripMenuItem
            // 
            this.openLogsToolStripMenuItem.Name = "openLogsToolStripMenuItem";
            this.openLogsToolStripMenuItem.Size = new System.Drawing.Size(341, 22);
            this.openLogsToolStripMenuItem.Text = "Открыть каталог логов и скриншотов";
            this.openLogsToolStripMenuItem.Click += new System.EventHandler(this.openLogsToolStripMenuItem_Click);
            // 
            // toolStripMenuItem13
            // 
            this.toolStripMenuItem13.Name = "toolStripMenuItem13";
            this.toolStripMenuItem13.Size = new System.Drawing.Size(338, 6);
            // 
            // оПрограммеToolStripMenuItem
            // 
            this.оПрограммеToolStripMenuItem.Name = "оПрограммеToolStripMenuItem";
            this.оПрограммеToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F1 | System.Windows.Forms.Keys.Shift)));
            this.оПрограммеToolStripMenuItem.Size = new System.Drawing.Size(341, 22);
            this.оПрограммеToolStripMenuItem.Tag = "HELP ABOUT";
            this.оПрограммеToolStripMenuItem.Text = "О программе...";
            this.оПрограммеToolStripMenuItem.ToolTipText = "Сведения о программе и разработчиках";
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 23);
            // 
            // toolStripButton16
            // 
            this.toolStripButton16.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.страницаОрганизацииToolStripMenuItem,
            this.сменитьУчетнуюЗаписьToolStripMenuItem,
            this.очиститьКэшПаролейToolStripMenuItem,
            this.мастерСозданияУчетнойЗаписиИИмпортаДанныхToolStripMenuItem,
            this.toolStripMenuItem29,
            this.мояОрганизацияToolStripMenuItem,
            this.моиДанныепользовательToolStripMenuItem,
            this.toolStripMenuItem30,
            this.организацииИПользователиToolStripMenuItem});
            this.toolStripButton16.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton16.Name = "toolStripButton16";
            this.toolStripButton16.Size = new System.Drawing.Size(76, 19);
            this.toolStripButton16.Tag = "ABONENTS_INFO";
            this.toolStripButton16.Text = "Аккаунты";
            this.toolStripButton16.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripButton16.ToolTipText = "Зайти от имени другого пользователя";
            // 
            // страницаОрганизацииToolStripMenuItem
            // 
            this.страницаОрганизацииToolStripMenuItem.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.страницаОрганизацииToolStripMenuItem.Name = "страницаОрганизацииToolStripMenuItem";
            this.страницаОрганизацииToolStripMenuItem.Size = new System.Drawing.Size(361, 22);
            this.страницаОрганизацииToolStripMenuItem.Tag = "ABONENTS_INFO";
            this.страницаОрганизацииToolStripMenuItem.Text = "Страница \"Организации\"";
            // 
            // сменитьУчетнуюЗаписьToolStripMenuItem
            // 
            this.сменитьУчетнуюЗаписьToolStripMenuItem.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.сменитьУчетнуюЗаписьToolStripMenuItem.Name = "сменитьУчетнуюЗаписьToolStripMenuItem";
            this.сменитьУчетнуюЗаписьToolStripMenuItem.Size = new System.Drawing.Size(361, 22);
            this.сменитьУчетнуюЗаписьToolStripMenuItem.Tag = "RELOGIN";
            this.сменитьУчетнуюЗаписьToolStripMenuItem.Text = "Сменить учетную запись";
            // 
            // очиститьКэшПаролейToolStripMenuItem
            // 
            this.очиститьКэшПаролейToolStripMenuItem.Name = "очиститьКэшПаролейToolStripMenuItem";
            this.очиститьКэшПаролейToolStripMenuItem.Size = new System.Drawing.Size(361, 22);
            this.очиститьКэшПаролейToolStripMenuItem.Text = "Очистить кэш паролей";
            this.очиститьКэшПаролейToolStripMenuItem.Click += new System.EventHandler(this.очиститьКэшПаролейToolStripMenuItem_Click);
            // 
            // мастерСозданияУчетнойЗаписиИИмпортаДанныхToolStripMenuItem
            // 
            this.мастерСозданияУчетнойЗаписиИИмпортаДанныхToolStripMenuItem.Name = "мастерСозданияУчетнойЗаписиИИмпортаДанныхToolStripMenuItem";
            this.мастерСозданияУчетнойЗаписиИИмпортаДанныхToolStripMenuItem.Size = new System.Drawing.Size(361, 22);
            this.мастерСозданияУчетнойЗаписиИИмпортаДанныхToolStripMenuItem.Tag = "WELCOME_WIZARD";
            this.мастерСозданияУчетнойЗаписиИИмпортаДанныхToolStripMenuItem.Text = "Мастер создания учетной записи и импорта данных";
            // 
            // toolStripMenuItem29
            // 
            this.toolStripMenuItem29.Name = "toolStripMenuItem29";
            this.toolStripMenuItem29.Size = new System.Drawing.Size(358, 6);
            // 
            // мояОрганизацияToolStripMenuItem
            // 
            this.мояОрганизацияToolStripMenuItem.Name = "мояОрганизацияToolStripMenuItem";
            this.мояОрганизацияToolStripMenuItem.Size = new System.Drawing.Size(361, 22);
            this.мояОрганизацияToolStripMenuItem.Tag = "EDIT_ABONENT";
            this.мояОрганизацияToolStripMenuItem.Text = "Настройки текущей организации";
            // 
            // моиДанныепользовательToolStripMenuItem
            // 
            this.моиДанныепользовательToolStripMenuItem.Name = "моиДанныепользовательToolStripMenuItem";
            this.моиДанныепользовательToolStripMenuItem.Size = new System.Drawing.Size(361, 22);
            this.моиДанныепользовательToolStripMenuItem.Tag = "EDIT_USER";
            this.моиДанныепользовательToolStripMenuItem.Text = "Мои данные (пользователь)";
            // 
            // toolStripMenuItem30
            // 
            this.toolStripMenuItem30.Name = "toolStripMenuItem30";
            this.toolStripMenuItem30.Size = new System.Drawing.Size(358, 6);
            // 
            // организацииИПользователиToolStripMenuItem
            // 
            this.организацииИПользователиToolStripMenuItem.Name = "организацииИПользователиToolStripMenuItem";
            this.организацииИПользователиToolStripMenuItem.Size = new System.Drawing.Size(361, 22);
            this.организацииИПользователиToolStripMenuItem.Tag = "EDIT_ABONENTS";
            this.организацииИПользователиToolStripMenuItem.Text = "Организации и пользователи";
            // 
            // toolStripButton11
            // 
            this.toolStripButton11.Name = "toolStripButton11";
            this.toolStripButton11.Size = new System.Drawing.Size(23, 23);
            // 
            // statusStrip1
            // 
            this.statusStrip1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.folderLabel,
            this.newsloadLabel,
            this.ProgressBar,
            this.StateLabel,
            this.AutoMailCheckBtn,
            this.CryptoProItem,
            this.DBInfoBtn,
            this.RASLabel,
            this.DotNetVersLabel});
            this.statusStrip1.Location = new System.Drawing.Point(0, 578);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.statusStrip1.ShowItemToolTips = true;
            this.statusStrip1.Size = new System.Drawing.Size(1052, 24);
            this.statusStrip1.TabIndex = 1;
            // 
            // folderLabel
            // 
            this.folderLabel.BackColor = System.Drawing.Color.Transparent;
            this.folderLabel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.folderLabel.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom)));
            this.folderLabel.BorderStyle = System.Windows.Forms.Border3DStyle.Sunken;
            this.folderLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.folderLabel.Name = "folderLabel";
            this.folderLabel.Size = new System.Drawing.Size(56, 19);
            this.folderLabel.Text = "Папка:";
            this.folderLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // newsloadLabel
            // 
            this.newsloadLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.newsloadLabel.ForeColor = System.Drawing.Color.Blue;
            this.newsloadLabel.Name = "newsloadLabel";
            this.newsloadLabel.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.newsloadLabel.Size = new System.Drawing.Size(144, 19);
            this.newsloadLabel.Text = "Проверка обновлений...";
            this.newsloadLabel.ToolTipText = "Щелкните мышью, чтобы скрыть этот элемент";
            this.newsloadLabel.Visible = false;
            this.newsloadLabel.Click += new System.EventHandler(this.newsloadLabel_Click);
            // 
            // ProgressBar
            // 
            this.ProgressBar.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.ProgressBar.Name = "ProgressBar";
            this.ProgressBar.Size = new System.Drawing.Size(100, 18);
            // 
            // StateLabel
            // 
            this.StateLabel.BackColor = System.Drawing.Color.Transparent;
            this.StateLabel.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom)));
            this.StateLabel.BorderStyle = System.Windows.Forms.Border3DStyle.Sunken;
            this.StateLabel.Name = "StateLabel";
            this.StateLabel.Size = new System.Drawing.Size(629, 19);
            this.StateLabel.Spring = true;
            this.StateLabel.Text = "Статус";
            this.StateLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // AutoMailCheckBtn
            // 
            this.AutoMailCheckBtn.AutoToolTip = false;
            this.AutoMailCheckBtn.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AutorunMailcheckUtilItem,
            this.toolStripMenuItem37,
            this.AutoCheck1Item,
            this.autocheck15Item,
            this.autocheck30Item,
            this.noAutoCheckItem});
            this.AutoMailCheckBtn.Image = ((System.Drawing.Image)(resources.GetObject("AutoMailCheckBtn.Image")));
            this.AutoMailCheckBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.AutoMailCheckBtn.Name = "AutoMailCheckBtn";
            this.AutoMailCheckBtn.Size = new System.Drawing.Size(71, 22);
            this.AutoMailCheckBtn.Text = "15мин";
            this.AutoMailCheckBtn.DropDownOpening += new System.EventHandler(this.AutoMailCheckBtn_DropDownOpening);
            this.AutoMailCheckBtn.MouseEnter += new System.EventHandler(this.AutoMailCheckBtn_MouseEnter);
            this.AutoMailCheckBtn.MouseLeave += new System.EventHandler(this.AutoMailCheckBtn_MouseLeave);
            // 
            // AutorunMailcheckUtilItem
            // 
            this.AutorunMailcheckUtilItem.CheckOnClick = true;
        }
    }


}
