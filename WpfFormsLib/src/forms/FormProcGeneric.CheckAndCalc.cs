namespace WpfFormsLib.forms {
    using System.Xml;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Controls;
	using System.Windows.Documents;
	using System.Security.Cryptography;
	using System;
    using System.Collections.Generic;
    using System.Linq;
    using CommonWpfLib.utils;
    using CommonLib;
    using WpfFormsLib.classes;
    using WpfFormsLib.forms.calc;
	using Microsoft.Win32;
	using System.Windows.Controls.Primitives;
	using System.Collections;
	using CommonWpfLib;
	using WpfFormsLib.classes.nabivalka;
    using WpfFormsLib.forms.rosstat2;


	public abstract partial class FormProcGeneric {

        //-------------------

        public List<T> findElementsById<T>(UIElement baseUI, params string[] id) {
            List<T> res = new List<T>();

            List<string> ls = new List<string>(id);

            processElements(baseUI, (ui) => {
                if (ui is IElement) {
                    IElement e = ui as IElement;
                    // The cast to T throws if a matching element is not of type T.
                    if (ls.Contains(e.Id))
                        res.Add((T)e);
                }
            });
            return res;
        }

        protected List<T> findElementsByIdStart<T>(UIElement baseUI, params string[] id) {
            List<T> res = new List<T>();

            List<string> ls = new List<string>(id);

            processElements(baseUI, (ui) => {
                if (ui is IElement) {
                    IElement e = ui as IElement;
                    foreach (var x in ls) {
                        // A field can match more than one prefix and is then added once for each
                        // prefix. Fields with a null id are ignored.
                        if (e.Id != null && e.Id.StartsWith(x)) {
                            res.Add((T)e);
                        }
                    }
                }
            });
            return res;
        }

        protected ITagableAttrib[] findAtribsById(params string[] id) {
            return findAtribsById(tab1, id);
        }

        protected ITagableAttrib[] findAtribsById(UIElement ui1, params string[] id) {
            var ls = findElementsById<ITagableAttrib>(ui1, id);
            return ls.ToArray();
        }

        protected IElement[] findElementsById(UIElement ui1, params string[] id) {
			List<IElement> ls = findElementsById<IElement>(ui1, id);
            return ls.ToArray();
        }


        protected IElement[] findElementsByIdStart(UIElement ui1, params string[] id) {
            List<IElement> ls = findElementsByIdStart<IElement>(ui1, id);
            return ls.ToArray();
        }

        protected FrameworkElement[] findElementsByName(string name) {
            var res = new List<FrameworkElement>();
            processElements((ui) => {
                if (ui is FrameworkElement) {
                    var e = ui as FrameworkElement;
                    if (e.Name == name) res.Add(e);
                }
            });
            return res.ToArray();
        }

        protected void processElements(Action<UIElement> act) {
            processElements(tab1, act);
        }

        public void lightOff() {
            lightOff(tab1);
        }



        public void lightOff(UIElement uiBase) {
            processElements(uiBase, (ui) => {
                if (ui is ITagableAttrib) {
                    (ui as ITagableAttrib).light(false);
                }
                if(ui is TextBoxRS) {
                    (ui as TextBoxRS).light(false);
                }
            });
        }

        public void processElements(UIElement baseUI, Action<UIElement> act) {
			List<UIElement> list = CommonHelper.getAllChild(baseUI, false);
            for (int i = 0; i < list.Count; i++) {
                act(list[i]);
            }
        }




        protected void runTabChange(Object o) {
            if (MakeTabChanging != null) MakeTabChanging(o);
        }



        protected void setPassToAtribs(UIElement uiBAse, bool isPass, params String[] arr) {
			List<ITagableAttrib> ls = findElementsById<ITagableAttrib>(uiBAse, arr);
            ls.ForEach((i) => {
                i.Pass = isPass;
            });
        }

        //============ALTER_NAL_PU

        private void checkAlterNalPuAtribs(List<ErrorItem> list) {
            List<PanelMul> listAltPanels = new List<PanelMul>();
            processElements(tab1, (u) => {
                if (u is IEditableAtrib) {
                    IEditableAtrib atr = u as IEditableAtrib;
                    if (atr.Id != null && atr.Id.StartsWith("nalpualter")) {
                        PanelMul p = PanelMul.getFirstParentPanelMul(atr as UIElement);
                        // Each PanelMul is handled once. The paired field is found from this
                        // field's id, so its own visit would repeat the same error.
                        if (listAltPanels.Contains(p)) return;
                        // Fields come in pairs, nalpualter1_X and nalpualter2_X, inside the same
                        // panel. The partner id swaps the prefix.
                        string otherId = atr.Id.StartsWith("nalpualter1")
                            ? atr.Id.Replace("nalpualter1_", "nalpualter2_")
                            : atr.Id.Replace("nalpualter2_", "nalpualter1_");
                        var tb = p.findTextBoxById(otherId);
                        var cur = atr as TextBox1;
                        var isCurrentRequired = true;

						// A pair is skipped only when the current field is optional and both
						// fields are empty. Otherwise the panel must hold exactly one of the two,
						// unless it is passed.
						if (!cur.Required && cur.IsEmpty && tb.IsEmpty) {
								isCurrentRequired = false;
						}

						// The single & evaluates both sides. The result equals && here because
						// both operands are plain bools.
						if (!p.IsPass & isCurrentRequired) addErrorOnlyOneOfTwoMustBe(list, cur, tb);

						listAltPanels.Add(p);
                    }
                }
            });
        }

        protected virtual bool IsFormHasAlterNalPuAtribs() {
            return false;
        }

        public virtual List<ErrorItem> check() {
            // Panel references are reloaded before checking, so the conditions and formulas see
            // the current panel links.
            reloadRefsOfPanels();
            List<ErrorItem> errors = check(tab1);
            return errors;
        }

        //должно сработать на кнопку проверить и сохранить
        public List<ErrorItem> check(UIElement ui) {
            List<ErrorItem> listErrors = check(ui, false);
            // The alternate-pair rule runs after the main check and adds to the same list. It runs
            // only in forms that override the flag.
            if (IsFormHasAlterNalPuAtribs()) checkAlterNalPuAtribs(listErrors);
            return listErrors;
        }

        public List<ErrorItem> checkOnlyForCalc() {
            return checkOnlyForCalc(tab1);
        }

        //должно сработать перед просчетом
        public List<ErrorItem> checkOnlyForCalc(UIElement ui) {
            List<ErrorItem> listErrors = new List<ErrorItem>();
            checkOnlyElems(ui, listErrors, true);
            checkCustomForCalc(listErrors);
            return listErrors;
        }

        protected virtual void checkCustomForCalc(List<ErrorItem> res) {

        }

        protected virtual Dictionary<string, List<string>> getMapRazdelsCheck() {
            return null;
        }

        private void checkRazdelsCondiReq(List<ErrorItem> a) {
            var b = getMapRazdelsCheck();
            if (b == null) return;

            foreach (KeyValuePair<string, List<string>> kv in b) {
                List<FrameworkElement> fes = getRazdeslByTagNameExt(kv.Key);
                foreach (var fe in fes) {
                    bool isExc;
                    if (fe is PanelMul) isExc = !(fe as PanelMul).Excluded;
                    else if (fe is WpfFormsLib.classes.fake.TabControl1) isExc = !(fe as WpfFormsLib.classes.fake.TabControl1).Excluded;
                    else throw new Exception("Неизвестный тип раздела: " + fe.GetType().Name);
                    // The local isExc is true for an included section. Only excluded sections go
                    // on, because the rule is "condition met but section not set".
                    if (isExc) continue; //включённые разделы проверять не надо
                    List<string> l = new List<string>();
                    //обходим все проверки/условия вхождения раздела
                    foreach (string cond in kv.Value) {
                        // For a TabControl1 section, the cast to PanelMul gives null, and fe
                        // itself is passed as the root.
                        CalcedItemPanelCheck ci = new CalcedItemPanelCheck(fe as PanelMul, fe, this, tab1, cond);

                        ErrorItem err = ci.init(CalcType.CHECK);
                        
                        if (err != null) {
                            a.Add(err);
                        } else {
                            // A null result means the condition formula holds. Its description is
                            // collected, and any collected line shows that the excluded section
                            // was in fact required.
                            var err2 = ci.check();
                            if (err2 == null) {
                                //формула проверки верна
								bool dummy;
                                string s = ci.getCheckDescr(ci.Formula, out dummy);
                                l.Add(s);
                            }
                        }

                    }
                    //УСЛОВИЕ ВЫПОЛНЕНО, НО РАЗДЕЛ НЕ ПРОСТАВЛЕН
                    if (l.Count > 0) {
                        //если собралось строк (одно или несколько) проверки - то одно из них точно выполнилось
                        string s = string.Join("; ", l);

                        ErrorItem.addError(a, fe, "Раздел обязателен при одном из условий: " + s);

                    }
                }
            }
        }

        public List<ErrorItem> check(UIElement uiBase, bool onlyForCalc) {
            List<ErrorItem> listErrors = new List<ErrorItem>();

            checkFilename(listErrors);

            checkOnlyElems(uiBase, listErrors, onlyForCalc);

            //дополнительная проверка на основе условий
            checkRazdelsCondiReq(listErrors);


            //взять все атрибуты и "обсчитать" их
            listCalcErrors.Clear();
            calcAuto(false, listErrors);

            return listErrors;
        }




        private void checkOnlyFormat(List<ErrorItem> res, ITagableAttrib a) {
            if (!(a is TextBox1)) return;

            TextBox1 t = a as TextBox1;
            //Проверка формата ввода для полей
            if (t.Blocked) return;

			//определяем, что должны присутствовать только НЕотрицательные числа
			//ставим ему первую галочку
			bool isMustPassNumeric = isMustPassNumericField(t);

            // Fields that subclasses mark as numeric skip the format check here entirely.
            if (isMustPassNumeric) return; //число обязано быть неотрицательным и целым

			string s = t.getCheck(false);
			if (!string.IsNullOrWhiteSpace(s)) {
                ErrorItem ei;
                // Leading zeros are forgiven only in generic_rosstat forms, and only for fields
                // that the subclass lists.
                if (s.Contains("Ведущие нули не допускаются") && this is generic_rosstat) {
                    //разрешим ведущие нули в отдельно определяемых полях
                    bool f = isLetLeaderZeroes(t);
                    if (f) return;
                }

                ei = getErrorItemFromString(t, s);

				res.Add(ei);
			}
		}

		//какие поля обязаны быть числами
		protected virtual bool isMustPassNumericField(TextBox1 t) {
			return false;
        }
        //какие поля могут быть с ведущими нулями (строки)
        protected virtual bool isLetLeaderZeroes(TextBox1 t) {
            return false;
        }

        public int showAllErrorField(UIElement uiBase) {
            // The panels are walked and every highlight is cleared before the check, so only the
            // fields that fail now stay lit. The return value counts all errors, including those
            // without a lightable element.
            runThruPanels();
            lightOff(uiBase);
            List<ErrorItem> res = new List<ErrorItem>();
            checkOnlyElems(uiBase, res, false);
            foreach (var err in res) {
                UIElement ui = err.getUI();
                if (ui != null && ui is ITagableAttrib) {
                    (ui as ITagableAttrib).light(true);
                }
            }
            return res.Count;
        }

        //проверяет атрибуты ШАБЛОНов и панелей
        protected void checkOnlyElems(UIElement uiBase, List<ErrorItem> res, bool onlyForCalc) {
            //если только для просчета - то не проверяет атрибуты в панелях (ShaPanel)
            //пользователю комфортнее, так как иногда ему приходится заполнять эти поля
            processElements(uiBase, (ui) => {
                //Проверка на заполнение панелей настоящая (Сведения о доверителе)
                if (!onlyForCalc && ui is PanelMul && !(ui as PanelMul).IsGrayed) {
                    (ui as PanelMul).check(res, this);
                }
                //Проверка атрибута на заполнение и формат ввода (ТекстБокс, комбОБокс, ДатаПикер, ПанельСПереключалкой ...)
                if (ui is ITagableAttrib) {
                    //достаем атрибуты с тэгом
                    ITagableAttrib a = ui as ITagableAttrib;
                    // Blocked text boxes and disabled date pickers are never checked, in either
                    // mode.
                    if (a is TextBox1 && (a as TextBox1).Blocked) return;
                    if (a is DatePicker1 && ! (a as DatePicker1).IsEnabled) return;

					//если в форме просчета, то:
					if (onlyForCalc) {
                        //если не участвует в просчетах - пропускаем его
                        bool isNonEmptyNonPassibleAWB = false; //атрибут обязан быть заполненным. но он не числовой!
						if (ui is TextBox1) {
                            TextBox1 t = ui as TextBox1;
                            isNonEmptyNonPassibleAWB = !t.IsNonEmptyDecimalOrIntegerBase;
                        }

                        // In a calc-only check, a field with no CalcMember that is not a numeric
                        // field is skipped. Every other field gets a format check only, not a
                        // required-value check.
                        if (string.IsNullOrWhiteSpace(a.CalcMember) & isNonEmptyNonPassibleAWB) {
                        } else {
                            checkOnlyFormat(res, ui as ITagableAttrib);
                        }
                    } else {
                        PanelMul pp = null;

						object f = CommonHelper.getFirstParentByType(ui, typeof(PanelMul));
                        if (f != null) {
							pp = f as PanelMul;
                        }

						checkOneElem(ui, res, pp);
                    }
                }
            });
        }

  
        protected void checkFilename(List<ErrorItem> res) {
			List<LinkSetting> ls = getRequiredRequisites();
			if (ls == null) return;

            // A requisite counts as missing when its value is null or whitespace. All missing ones
            // go into one error.
            LinkSetting[] rs = ls.Where(a => string.IsNullOrWhiteSpace(a.value)).ToArray(); //нет значения по установленной ссылке и названию - пустое, оно требуется
            if (rs.Length != 0) {
                ErrorItem ei = ErrorItem.create(null, "Часть обязательных реквизитов организации не заполнены:", rs);
                res.Add(ei);
            }
        }

		//для проверки файла необходимо - определить, что все реквизиты пусты
		//а они определяются очень сложно
		protected virtual List<LinkSetting> getRequiredRequisites() {
			return null;
		}

        protected virtual void checkOneElem(UIElement ui, List<ErrorItem> res, PanelMul p) {
            if (ui is IEditableAtrib) {
                IEditableAtrib atr = ui as IEditableAtrib;
				//если эвл-ый атр. спрятан - не проверяем
				if (atr is FrameworkElement && (atr as FrameworkElement).Visibility == Visibility.Collapsed) return;

                //не будем проверять исклюаремые атрибуты (Excl or Exclusible)
                bool isHasExclPar = this.isHasExclPar(atr);
                if (isHasExclPar) return;

                String s = atr.check();
                if (s != null) {
                    //проверка атрибута (не пусто, не соответствует списку, слишком длинно и т.д.)
                    ErrorItem ei ;

                    if (s.Contains("Ведущие нули не допускаются") && this is generic_rosstat) {
                        //разрешим ведущие нули в отдельно определяемых полях
                        bool f = isLetLeaderZeroes(atr as TextBox1);
                        if (f) return;
                    }

                    ei = getErrorItemFromString(atr, s);

                    // A value missing from the list is downgraded to a warning, so it is reported
                    // but does not count as a hard error.
                    if (s.Contains("не совпало со значением из списка")) {
                        ei.setLevel(ErrorItem.LVL_WARN);
                    }
                    res.Add(ei);
                }
            }
        }

		protected ErrorItem getErrorItemFromString(ITagableAttrib atr, string s) {
			ErrorItem ei;
			ei = new ErrorItem(atr as UIElement, 0);
            ei.addItem(atr);
            ei.addItem(s + ".");
            ei.addItem("Значение: " + atr.getText());
            return ei;
		}

		private bool isHasExclPar(IEditableAtrib atr) {
            List<PanelMul> l = atr.getParentsList();
			// A field without a recorded panel chain falls back to the visual parents. It counts
			// as excluded only if some ancestor PanelMul is excluded.
			if (l == null || l.Count == 0) {
                FrameworkElement fe = (atr as FrameworkElement);
                var chain = CommonHelper.getParentalsChain(fe, false);
                foreach (object x in chain) {
                    if (x is PanelMul && (x as PanelMul).Excluded) return true;
                }
                return false;
            }

            //невидимые панели считаем исключёнными
            foreach (var p in l) if (p.Visibility == Visibility.Collapsed || p.Visibility == Visibility.Hidden) return true;

            //если первый в списке обязателен, то доступность атрибута от других панелей не зависит
            //формально - как бы он и не в панелях вовсе
			if (l[0].Required) return false;

            //независимо от флага исключаемых панелей - они должны быть заполнены + выбрано (AC="1")
            //таким образом - для исключаемых панелей исключаемые атрибуты тоже считаются автоопределяемыми
			if (!l[0].AutoActive) return true;

            //если панель исключена - то атрибут не проверяем
            foreach (var p in l) if (p.Excluded) return true;

            return false;
			
		}

        //-------------------

        private List<UIElement> getListFromElement(UIElement ui) {
            List<UIElement> l = new List<UIElement>();
            l.Add(ui);
            return l;
        }


        public void setFormInfo(FormInfo fi1) {
            fi = fi1;
        }



		public void setTab(TabControl tab2) {
			tab1 = tab2;
		}

		public bool IsPrint { get; set; }

		public List<ErrorItem> getListCalcErrors() {
			return listCalcErrors;
		}

		public void calc(bool cry = true) {
			IsCalcing = true;
			try {
				listCalcErrors.Clear();
				log("начали calcAuto");
				calcAuto();
				log("закончили calcAuto");
                //после всех просчетов запускаем калькуляцию учетных атрибутов
                calc1();
            } catch (Exception ex) {
				// With cry false, a failure in calcAuto or calc1 is swallowed silently. IsCalcing
				// is reset in every case.
				if (cry) {
					throw new Exception("Ошибка при расчетах!", ex);
				}
            } finally {
                IsCalcing = false;
			}
		}


		//ПРОСЧЕТ ФОРМ ----------------------------------------

		public CalcedItemGeneric getCalcItemPublic(IEditableAtrib t1, FrameworkElement feRoot1) {
			return getCalcItem(t1, feRoot1, this);
		}

        protected virtual CalcedItemGeneric getCalcItem(IEditableAtrib t1, FrameworkElement feRoot1, FormProcGeneric proc1) {
            CalcedItem2 ci = new CalcedItem2(t1, feRoot1, proc1, tab1);
            return ci;
        }

        protected void processForCalc(FrameworkElement mainTabElem, List<CalcedItemGeneric> list, List<ErrorItem> listPrev, bool _calc) {
            processElements(mainTabElem, (u) => {
                //обобщаем проверку и рассчет формул
                if (_calc) {
                    //рассчитывает только ЧИСЛОВЫЕ атрибуты (TextBox1)
					//только те, которые рассчитываются вообще (AC=1)
                    if (u is TextBox1) {
						TextBox1 tb = u as TextBox1;
							//только те, которые рассчитываются
							if (tb.IsHasFormula && tb.AC) {
							//если УА недоступен по условию - пусть рассчитывает - значение не изменится - ошибка будет только при записи
							//если атрибут рассчитан - тогда все равно была возможность прогнать все формулы, потом менять ФЛнеОИП -> ЮЛ, например
							//и после этого тригер доступности - но расчёт был выполнен неверно!
							CalcedItemGeneric c = getCalcItem(u as TextBox1, mainTabElem, this);
                            ErrorItem ei = (c as CalcedItem2).init(CalcType.CALC);
                            if (ei == null) list.Add(c); else {
                                listPrev.Add(ei);
                            }
						}
                    }
                } else {
					//если УА недоступен по условию - не рассчитывает дальше - случай bl1u="040" bl2u="040" c2u="99999990.70 + ПрочиеРасходы.ДОбщ" 
					//ПрочиеРасходы - не существует. - надо считать = 0
					//ПРОВЕРЯЕТ - атрибуты числовые и не числовые (DatePicker, ???)
					bool hasCheck = u is IEditableAtrib && !string.IsNullOrWhiteSpace((u as IEditableAtrib).Check);
                    bool hasCriCheck = false;
                    if (hasCheck && u is DatePicker1) {
                        string s = (u as DatePicker1).Check;
                        if (s == "BigBrother") hasCriCheck = true;
                    }
                    bool hasRestr = u is DatePicker1 && (!string.IsNullOrWhiteSpace((u as DatePicker1).RestrictorMin) || !string.IsNullOrWhiteSpace((u as DatePicker1).RestrictorMax));
                    bool isCurPeriod = u is DatePicker1 && (u as DatePicker1).Check == "LESSER_CURRENT";
                    if (hasCheck | hasRestr | isCurPeriod) {
                        CalcedItemGeneric c = null;
                        if (hasRestr | isCurPeriod | hasCriCheck)
                            c = new CalcedItemDate(u as DatePicker1, mainTabElem, this, tab1);
                        else
                            c = getCalcItem(u as IEditableAtrib, mainTabElem, this);

                        ErrorItem ei = (c as CalcedItem2).init(CalcType.CHECK);
                        if (ei == null) list.Add(c); else listPrev.Add(ei);
                    }
                }
            });
        }

        public void calcAuto() {
            // With _calc true, listCheckErrors is never touched, so null is passed here. A check
            // run (_calc false) needs a non-null list whenever errors occur.
            calcAuto(true, null);
        }

        //проставляет атомарным атрибутам результат расчёта по формулам
        protected virtual void calcAuto(bool _calc, List<ErrorItem> listCheckErrors) {
            refreshCustomMacros();
			List<CalcedItemGeneric> listCalcedItems = new List<CalcedItemGeneric>(); //тут все помещаются значения для расчетов
            List<ErrorItem> listPrev = new List<ErrorItem>();
			processRazdelsAll((mainTabElem) => {
				//исключённые разделы не рассчитываются
				if (mainTabElem is PanelMul && (mainTabElem as PanelMul).Excluded) return;
                if (mainTabElem is WpfFormsLib.classes.fake.TabControl1 && (mainTabElem as WpfFormsLib.classes.fake.TabControl1).Excluded) return;

                if (mainTabElem is WpfFormsLib.classes.fake.TabControl1) {
                    var tc = mainTabElem as WpfFormsLib.classes.fake.TabControl1;
                    var panels = tc.getPanels();
                    foreach (var p in panels) {
                        if (p.Excluded) continue;
                        processForCalc(p, listCalcedItems, listPrev, _calc);
                    }
                } else processForCalc(mainTabElem, listCalcedItems, listPrev, _calc);
            });

            // Errors from init stop the whole run. No formula is evaluated when any item failed to
            // prepare, and the errors go to listCalcErrors for calc or to the caller's list for a
            // check.
            if (listPrev.Count > 0) {
                if (_calc) listCalcErrors.AddRange(listPrev); else listCheckErrors.AddRange(listPrev);
            } else {
                CalcType ct = _calc ? CalcType.CALC : CalcType.CHECK;
                //просчитываем все формулы (мер защиты от циклов нет, но цикличности формул вообще нет)
                //выполняем токенизацию, подстановку значений, подготовку выполнению формул
                sbCalcLog.Clear();

                List<ErrorItem> listNewCheckErrors = getCalcResult(listCalcedItems, ct);
                if (listNewCheckErrors.Count > 0) {
                    if (_calc) listCalcErrors.AddRange(listNewCheckErrors); else listCheckErrors.AddRange(listNewCheckErrors);
                }
            }
        }

		public List<ErrorItem> getCalcResult(List<CalcedItemGeneric> listCalcedItems, CalcType ct) {

			var listNewCheckErrors = new List<ErrorItem>();
			int err = 0, lastErr;
			// Repeats passes until nothing more resolves. The loop stops when errors were
			// collected, when every item stayed unresolved (err equals the count), when all
			// resolved (err 0), or when a pass resolved nothing new (err equals lastErr). Example:
			// 10 items, 4 unresolved, then 4 again, so it stops.
			while (true) {
				lastErr = err;
				err = 0;
				for (int i = 0; i < listCalcedItems.Count; i++) {
					var ci = listCalcedItems[i];

                    //для просчета - проверяем просчитано or not
                    if (ct == CalcType.CALC && ci.Calced || ct == CalcType.CHECK && ci.Checked || ct == CalcType.CONDIREQ && ci.CondiReqed)
                        continue;

                    if (ct == CalcType.CALC) {
						//если успешно обновили
						var ei2 = ci.updateResolve();
                        if (ei2 != null) {
                            //если формат результата был ошибочный - не получилось вписать его в 
                            //в "хранилище" того атрибута, которому сам атрибут принадлежит
                            //этот "резолв" каждый элемент должен проделать однажды
                            listNewCheckErrors.Add(ei2);
                        }
                    } else ((CalcedItem2)ci).setGoodResolve(); //по идее - запился без ошибок ранее

                    if (ci.Resolved) {
                        //можно выполнить формулу (зависимости от других значений разрешены раньше в другом атрибуте)
                        ErrorItem ei;
                        //метод реализуется в наследнике, который выполняет манипуляции с уже резолвированными значениями
                        //которые ему попались в предыдущем методе
                        if (ct == CalcType.CALC) {
                            ei = ci.calc(); //если формат результата выполнения формулы ошибочный - после выполнения формулы
                            if (engineLib.IsDevMode) sbCalcLog.AppendLine((ci as CalcedItem2).LastLog);
                                                                         //записать резульотат в атрибут становится невозможно
                                                                         //ибо он не соответствует нужному формату
                        } else if (ct == CalcType.CHECK) ei = ci.check(); else ei = ci.condiReqRes();

                        if (ei != null) {
                            listNewCheckErrors.Add(ei);
                        }
                    } else {
                        // Counts items whose dependencies are still unresolved in this pass. The
                        // exit test compares it with the previous pass to detect a stall.
                        err++; //счетчик ошибок, котoрые нам выяснить не удалось
                    }
                }
                //если ВСЕ((?)) рассчитано - то рассчитывать больше не надо
                //или шло выполнение первого прохода вычислений (составление map и токенизация)
                if (listNewCheckErrors.Count > 0 || err == listCalcedItems.Count || err == 0 || err == lastErr) {
                    break;
                }
            }
            return listNewCheckErrors;
        }

        //прочие вычисления модуля - после подсчета основных форм
        protected virtual void calc1() {
			setAbonentInfo();
		}

		//в разделах справа бухотчетности могут встречаться исключенные перы
		//их проверка не нужна
		protected virtual bool isPassPanelByConditions(PanelMul p) {
			return false;
		}



		//вообще все элементы, которые будут обработаны движком
		//оцениваем только свойство Tag - в нем хранятся формулы
		private bool isTagable(UIElement pa, bool passRef) {
			//определяем, что это элемент tagable
			bool res = false;

            if (pa is ITagablePanel) {
				res = true;

				//PanelMul - особенная панель (ПереключалкаПанелей)
				//для нее дополнительно проверяем режим рассчета
				if (pa is PanelMul) {
					PanelMul p = pa as PanelMul;
					bool isPassByCond = isPassPanelByConditions(p);
					bool isPassByAuto = !p.AutoActive;

                    // During database save or load, passed, excluded and optional panels all stay
                    // tagable, so their state is written and read too.
                    if (p.Pass && !IsDatabaseSaveLoad || p.Excluded && !IsDatabaseSaveLoad) //активен этот вариант - просчитывать не надо
                        res = false;
                    else if (!p.Required && !IsDatabaseSaveLoad && !p.PassHalf && (isPassByCond | isPassByAuto)) //опять же - активен другой вариант - просчитывать не надо
                        res = false;
                    else {
                        // When passRef is set, panels with a Ref are left out.
                        if (passRef && p.Ref != null) res = false;
                    }
				}
			}
			return res;
		}

		private void log(string s, bool err = false) {
			engineLib.log(s, err);
		}

		//возвращает список элементов ui - если он list, то возвращает его же
		//если он панель - то возвращает его список
		//если он ничейный - то возвращает особый список с ним одним
		private IList getList(UIElement ui) {
			// For a Border, the child list comes from PanelMul, then from a child Panel, else a
			// one-item list. A UserControl yields its content alone. Any other element is cast as
			// a Panel, and a non-Panel there throws on .Children.
			if (ui == null) return null;
			else if (ui is Border) {
				if (ui is PanelMul) {
					return (ui as PanelMul).getChildrenList();
				} else {
					Panel p = (ui as Border).Child as Panel;
					if (p == null) {
						return getListFromElement((ui as Border).Child);
					} else
						return p.Children;
				}
			} else if (ui is UserControl) {
				return getListFromElement((ui as UserControl).Content as UIElement);
			}
			else return (ui as System.Windows.Controls.Panel).Children;
		}


        public void afterOpenTagWriting1(XmlTextWriter w, UIElement ui, String tag) {
            afterOpenTagWriting(w, ui, tag);
        }

        protected virtual void afterOpenTagWriting(XmlTextWriter w, UIElement ui, String tag) {
            if (IsDatabaseSaveLoad && ui is PanelMul) {
                PanelMul p = ui as PanelMul;

                if (p.IsExcludable) {
                    // The exclusion state is written only in database mode and only for excludable
                    // panels. It is the bool text, "True" or "False".
                    attr(w, AC_EXCL, "" + p.Excluded);
                }
            }
        }

    }
}
